/*
 * Reads quote fields from one record dictionary into read-only properties, and hands the record to
 * Data with the GMT time zone.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
	using System.Collections.Generic;
	using System.Diagnostics;

	[DebuggerDisplay("B:{Bid} A:{Ask}")]
	public class QuoteData : Data, IQuoteData
	{
		private readonly double? ask;
		private readonly double? askSize;
		private readonly double? bid;
		private readonly double? bidSize;
		private readonly string displayName;
		private readonly string tag;

		/// <summary>
		/// A key that is absent leaves its property null. A present key is unboxed directly, so the
		/// four price and size values must be boxed doubles, and DSPLY_NAME and TAG must be
		/// strings. Any other type, or a null value for a double, throws.
		/// </summary>
		public QuoteData(IDictionary<string, object> record)
			: base(record, TimezoneType.GMT)
		{
			object value;
			if (record.TryGetValue("ASK", out value))
			{
				this.ask = (double)value;
			}

			if (record.TryGetValue("BID", out value))
			{
				this.bid = (double)value;
			}

			if (record.TryGetValue("ASKSIZE", out value))
			{
				this.askSize = (double)value;
			}

			if (record.TryGetValue("BIDSIZE", out value))
			{
				this.bidSize = (double)value;
			}

			if (record.TryGetValue("DSPLY_NAME", out value))
			{
				this.displayName = (string)value;
			}

			if (record.TryGetValue("TAG", out value))
			{
				this.tag = (string)value;
			}
		}

		public double? Bid
		{
			get
			{
				return this.bid;
			}
		}

		public double? BidSize
		{
			get
			{
				return this.bidSize;
			}
		}

		public double? Ask
		{
			get
			{
				return this.ask;
			}
		}

		public double? AskSize
		{
			get
			{
				return this.askSize;
			}
		}

		public string DisplayName
		{
			get
			{
				return this.displayName;
			}
		}

		public string Tag
		{
			get
			{
				return this.tag;
			}
		}
	}
}
