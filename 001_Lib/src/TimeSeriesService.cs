using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;

namespace EikonConnect.Properties
{
    /// <summary>
    /// The data of a time series, through the DataAccess SDK.
    /// </summary>
    public class TimeSeriesService
    {
        #region Constants

        private const string FieldSeparator = "!|%";
        private const string RecordSeparator = "%|!";
        private const string TimestampField = "TIMESTAMP";

        #endregion

        #region Methods

        /// <summary>
        /// The records of a time series over a range: one record per point, its time (TIMESTAMP) first and then its
        /// other fields in the order the record holds them (fields separated by "!|%", records by "%|!").
        /// </summary>
        /// <param name="ric">The instrument, e.g. VOD.L.</param>
        /// <param name="view">The view, e.g. BAR; empty for the default view.</param>
        /// <param name="interval">The interval, a <see cref="CommonInterval"/> name (case-insensitive), e.g. Daily.</param>
        /// <param name="from">The first date, e.g. 2024-01-02 (invariant culture).</param>
        /// <param name="to">The last date, e.g. 2024-01-31 (invariant culture).</param>
        /// <returns>The records; empty when there are none.</returns>
        public string GetTimeSeries(string ric, string view, string interval, string from, string to)
        {
            CommonInterval commonInterval = (CommonInterval)Enum.Parse(typeof(CommonInterval), interval, true);
            DateTime fromDate = DateTime.Parse(from, CultureInfo.InvariantCulture);
            DateTime toDate = DateTime.Parse(to, CultureInfo.InvariantCulture);
            List<string> records = new List<string>();

            return DataServicesRunner.Run((services, done, fail) =>
                services.TimeSeries.SetupDataRequest(ric)
                    .WithView(string.IsNullOrEmpty(view) ? null : view)
                    .WithInterval(commonInterval)
                    .From(fromDate)
                    .To(toDate)
                    .OnDataReceived(chunk =>
                    {
                        records.AddRange(chunk.Records.Select(Format));
                        if (chunk.IsLast)
                            done(string.Join(RecordSeparator, records));
                    })
                    .OnStatusUpdated(status =>
                    {
                        if (status.Error != RequestErrorType.None)
                            fail(string.Format(CultureInfo.InvariantCulture, "The time series of {0} could not be read: {1} ({2})", ric, status.Error, status.State));
                    })
                    .CreateAndSend());
        }

        private static string Format(IData record)
        {
            IEnumerable<object> values = record.Where(f => f.Key != TimestampField).Select(f => f.Value);
            object timestamp;
            if (record.TryGetValue(TimestampField, out timestamp))
                values = new[] { timestamp }.Concat(values);
            return string.Join(FieldSeparator, values.Select(FormatValue));
        }

        private static string FormatValue(object value)
        {
            if (value is DateTime)
            {
                DateTime time = (DateTime)value;
                return time.ToString(time.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
