/*
 * Adapts a sequence of generic IData records to one specific record interface by converting each
 * element with the matching per-record method. Each method uses LINQ Select, so nothing is
 * converted until the result is enumerated, and enumerating it twice runs the conversions twice.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    using System.Collections.Generic;
    using System.Linq;

    public static class DataExtensions
    {
        public static IEnumerable<ITradeData> ToTradeRecords(this IEnumerable<IData> records)
        {
            return records.Select(r => r.ToTradeRecord());
        }

        public static IEnumerable<IQuoteData> ToQuoteRecords(this IEnumerable<IData> records)
        {
            return records.Select(r => r.ToQuoteRecord());
        }

        public static IEnumerable<ITradeAndQuoteData> ToTradeAndQuoteRecords(this IEnumerable<IData> records)
        {
            return records.Select(r => r.ToTradeAndQuoteRecord());
        }

        public static IEnumerable<IBarData> ToBarRecords(this IEnumerable<IData> records)
        {
            return records.Select(r => r.ToBarRecord());
        }

        public static IEnumerable<ITickData> ToTickRecords(this IEnumerable<IData> records)
        {
            return records.Select(r => r.ToTickRecord());
        }
    }
}
