namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;

	/// <summary>
	/// Trade data.
	/// </summary>
	[DebuggerDisplay("B:{BestBid} A:{BestAsk}")]
	public class TradeData : Data, ITradeData
	{
		/// <summary>
		/// Ask volume at the end of an interval.
		/// </summary>
		private readonly double? askSize;

		/// <summary>
		/// Ask (offer) at the end of an interval.
		/// </summary>
		private readonly double? bestAsk;

		/// <summary>
		/// Bid quote at the end of an interval.
		/// </summary>
		private readonly double? bestBid;

		/// <summary>
		/// Bid volume at the end of an interval.
		/// </summary>
		private readonly double? bidSize;

		/// <summary>
		/// The sequence number of the update as disseminated by the exchange.
		/// </summary>
		private readonly string exchangeSequenceNumber;

		/// <summary>
		/// Exchange timestamp.
		/// </summary>
		private readonly DateTime? exchangeTimestamp;

		/// <summary>
		/// Last price.
		/// </summary>
		private readonly double? last;

		/// <summary>
		/// Price tick direction indicator.
		/// </summary>
		private readonly TickDirection? priceTick;

		/// <summary>
		/// Update classification tag.
		/// </summary>
		private readonly string tag;

		/// <summary>
		/// Actual trade price.
		/// </summary>
		private readonly double? tradePrice;

		/// <summary>
		/// Trade volume.
		/// </summary>
		private readonly double? tradeVolume;

		/// <summary>
		/// Venue id.
		/// </summary>
		private readonly string venueId;

		/// <summary>
		/// Intraday total volume weighted average price.
		/// </summary>
		private readonly double? vwap;

		/// <summary>
		/// Initializes a new instance of the TradeData class.
		/// </summary>
		/// <param name="record">
		/// The record.
		/// </param>
		public TradeData(IDictionary<string, object> record)
			: base(record, TimezoneType.GMT)
		{
			object value;
			if (record.TryGetValue("ASK", out value))
			{
				this.bestAsk = (double)value;
			}

			if (record.TryGetValue("ASKSIZE", out value))
			{
				this.askSize = (double)value;
			}

			if (record.TryGetValue("BID", out value))
			{
				this.bestBid = (double)value;
			}

			if (record.TryGetValue("BIDSIZE", out value))
			{
				this.bidSize = (double)value;
			}

			if (record.TryGetValue("TRDPRC_1", out value))
			{
				this.tradePrice = (double)value;
			}

			if (record.TryGetValue("VALUE", out value))
			{
				this.last = (double)value;
			}

			if (record.TryGetValue("VWAP", out value))
			{
				this.vwap = (double)value;
			}

			if (record.TryGetValue("EXCHTIME", out value))
			{
				this.exchangeTimestamp = (DateTime)value;
			}

			if (record.TryGetValue("EXCH_SEQUENCE", out value))
			{
				this.exchangeSequenceNumber = (string)value;
			}

			if (record.TryGetValue("PRDTCK_1", out value))
			{
				this.priceTick = (int)value == 1 ? TickDirection.Up : TickDirection.Down;
			}

			if (record.TryGetValue("COUNT", out value))
			{
				this.tradeVolume = (double)value;
			}

			if (record.TryGetValue("VENUEID", out value))
			{
				this.venueId = value == null ? string.Empty : value.ToString();
			}

			if (record.TryGetValue("TAG", out value))
			{
				this.tag = (string)value;
			}
		}

		/// <summary>
		/// Gets the best ask.
		/// </summary>
		public double? BestAsk
		{
			get
			{
				return this.bestAsk;
			}
		}

		/// <summary>
		/// Gets the ask size.
		/// </summary>
		public double? AskSize
		{
			get
			{
				return this.askSize;
			}
		}

		/// <summary>
		/// Gets the best bid.
		/// </summary>
		public double? BestBid
		{
			get
			{
				return this.bestBid;
			}
		}

		/// <summary>
		/// Gets the bid size.
		/// </summary>
		public double? BidSize
		{
			get
			{
				return this.bidSize;
			}
		}

		/// <summary>
		/// Gets the sequence number of the update as disseminated by the exchange.
		/// </summary>
		public string ExchangeSequenceNumber
		{
			get
			{
				return this.exchangeSequenceNumber;
			}
		}

		/// <summary>
		/// Gets the trade volume.
		/// </summary>
		public double? TradeVolume
		{
			get
			{
				return this.tradeVolume;
			}
		}

		/// <summary>
		/// Gets the exchange timestamp.
		/// </summary>
		public DateTime? ExchangeTimestamp
		{
			get
			{
				return this.exchangeTimestamp;
			}
		}

		/// <summary>
		/// Gets the price tick.
		/// </summary>
		public TickDirection? PriceTick
		{
			get
			{
				return this.priceTick;
			}
		}

		/// <summary>
		/// Gets the update classification tag.
		/// </summary>
		public string Tag
		{
			get
			{
				return this.tag;
			}
		}

		/// <summary>
		/// Gets the last.
		/// </summary>
		public double? Last
		{
			get
			{
				return this.last;
			}
		}

		/// <summary>
		/// Gets the trade price.
		/// </summary>
		public double? TradePrice
		{
			get
			{
				return this.tradePrice;
			}
		}

		/// <summary>
		/// Gets the intraday total trade volume weighted average price.
		/// </summary>
		public double? Vwap
		{
			get
			{
				return this.vwap;
			}
		}

		/// <summary>
		/// Gets the venueId.
		/// </summary>
		public string VenueId
		{
			get
			{
				return this.venueId;
			}
		}
	}
}
