using System.Collections.Generic;
using System.Diagnostics;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    /// <summary>
    /// Represents time series trade and quote data.
    /// </summary>
    [DebuggerDisplay("M:{MidPrice} A:{Ask} B:{Bid} {ContributorName}")]
    public class TradeAndQuoteData : Data, ITradeAndQuoteData
    {
        private readonly double? ask;
        private readonly double? bid;
        private readonly string contributorLocation;
        private readonly string contributorName;
        private readonly string dealingCode;
        private readonly string displayName;
        private readonly double? midPrice;
        private readonly string sourceReference;
        private readonly string tag;

        /// <summary>
        /// Class that represents a time series record bar.
        /// </summary>
        /// <param name="record">The dictionary containing the data for this record.</param>
        public TradeAndQuoteData(IDictionary<string, object> record)
            : base(record, TimezoneType.GMT)
        {
            object val;

            if (record.TryGetValue("ASK", out val))
            {
                this.ask = (double)val;
            }

            if (record.TryGetValue("BID", out val))
            {
                this.bid = (double)val;
            }

            if (record.TryGetValue("MID_PRICE", out val))
            {
                this.midPrice = (double)val;
            }

            if (record.TryGetValue("DSPLY_NAME", out val))
            {
                this.displayName = (string)val;
            }

            if (record.TryGetValue("SRC_REF1", out val))
            {
                this.sourceReference = (string)val;
            }

            if (record.TryGetValue("DLG_CODE1", out val))
            {
                this.dealingCode = (string)val;
            }

            if (record.TryGetValue("CTBTR_1", out val))
            {
                this.contributorName = (string)val;
            }

            if (record.TryGetValue("CTB_LOC1", out val))
            {
                this.contributorLocation = (string)val;
            }

            if (record.TryGetValue("TAG", out val))
            {
                this.tag = (string)val;
            }
        }

        /// <summary>
        /// Gets a value representing the 'Bid' field.
        /// </summary>
        public double? Bid
        {
            get { return this.bid; }
        }

        /// <summary>
        /// Gets a value representing the 'Ask' field.
        /// </summary>
        public double? Ask
        {
            get { return this.ask; }
        }

        /// <summary>
        /// Gets a value representing the 'Mid Price' field.
        /// </summary>
        public double? MidPrice
        {
            get { return this.midPrice; }
        }

        /// <summary>
        /// Gets a value representing the 'Display Name' field.
        /// </summary>
        public string DisplayName
        {
            get { return this.displayName; }
        }

        /// <summary>
        /// Gets a value representing the 'Source Reference' field.
        /// </summary>
        public string SourceReference
        {
            get { return this.sourceReference; }
        }

        /// <summary>
        /// Gets a value representing the 'Dealing Code' field.
        /// </summary>
        public string DealingCode
        {
            get { return this.dealingCode; }
        }

        /// <summary>
        /// Gets a value representing the 'Contributor Name' field.
        /// </summary>
        public string ContributorName
        {
            get { return this.contributorName; }
        }

        /// <summary>
        /// Gets a value representing the 'Contributor Location' field.
        /// </summary>
        public string ContributorLocation
        {
            get { return this.contributorLocation; }
        }

        /// <summary>
        /// Gets a value representing the 'Tag' field.
        /// </summary>
        public string Tag
        {
            get { return this.tag; }
        }
    }
}
