using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    /// <summary>
    /// A read-only time series record: field name to field value.
    /// </summary>
    public interface IData : IDictionary<string, object>
    {
    }

    /// <summary>
    /// A time series bar (interval) record.
    /// </summary>
    public interface IBarData : IData
    {
        /// <summary>Gets the 'OPEN' field.</summary>
        double? Open { get; }

        /// <summary>Gets the 'HIGH' field.</summary>
        double? High { get; }

        /// <summary>Gets the 'LOW' field.</summary>
        double? Low { get; }

        /// <summary>Gets the 'CLOSE' field.</summary>
        double? Close { get; }

        /// <summary>Gets the 'VOLUME' field.</summary>
        double? Volume { get; }

        /// <summary>Gets the 'COUNT' field.</summary>
        new int? Count { get; }
    }

    /// <summary>
    /// A time series quote record.
    /// </summary>
    public interface IQuoteData : IData
    {
        /// <summary>Gets the 'BID' field.</summary>
        double? Bid { get; }

        /// <summary>Gets the 'BIDSIZE' field.</summary>
        double? BidSize { get; }

        /// <summary>Gets the 'ASK' field.</summary>
        double? Ask { get; }

        /// <summary>Gets the 'ASKSIZE' field.</summary>
        double? AskSize { get; }

        /// <summary>Gets the 'DSPLY_NAME' field.</summary>
        string DisplayName { get; }

        /// <summary>Gets the 'TAG' field.</summary>
        string Tag { get; }
    }

    /// <summary>
    /// A time series trade-and-quote record.
    /// </summary>
    public interface ITradeAndQuoteData : IData
    {
        /// <summary>Gets the 'BID' field.</summary>
        double? Bid { get; }

        /// <summary>Gets the 'ASK' field.</summary>
        double? Ask { get; }

        /// <summary>Gets the 'MID_PRICE' field.</summary>
        double? MidPrice { get; }

        /// <summary>Gets the 'DSPLY_NAME' field.</summary>
        string DisplayName { get; }

        /// <summary>Gets the 'SRC_REF1' field.</summary>
        string SourceReference { get; }

        /// <summary>Gets the 'DLG_CODE1' field.</summary>
        string DealingCode { get; }

        /// <summary>Gets the 'CTBTR_1' field.</summary>
        string ContributorName { get; }

        /// <summary>Gets the 'CTB_LOC1' field.</summary>
        string ContributorLocation { get; }

        /// <summary>Gets the 'TAG' field.</summary>
        string Tag { get; }
    }

    /// <summary>
    /// A time series tick record.
    /// </summary>
    public interface ITickData : IData
    {
        /// <summary>Gets the 'VALUE' field.</summary>
        double? Value { get; }

        /// <summary>Gets the 'VOLUME' field.</summary>
        double? Volume { get; }
    }
}
