namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    /// <summary>
    /// Reads a received time series record as a typed record.
    /// </summary>
    public static class DataRecordExtensions
    {
        /// <summary>Reads the record as a trade.</summary>
        public static ITradeData ToTradeRecord(this IData record)
        {
            return new TradeData(record);
        }

        /// <summary>Reads the record as a quote.</summary>
        public static IQuoteData ToQuoteRecord(this IData record)
        {
            return new QuoteData(record);
        }

        /// <summary>Reads the record as a trade-and-quote.</summary>
        public static ITradeAndQuoteData ToTradeAndQuoteRecord(this IData record)
        {
            return new TradeAndQuoteData(record);
        }

        /// <summary>Reads the record as a bar.</summary>
        public static IBarData ToBarRecord(this IData record)
        {
            return new BarData(record);
        }

        /// <summary>Reads the record as a tick.</summary>
        public static ITickData ToTickRecord(this IData record)
        {
            return new TickData(record);
        }
    }
}
