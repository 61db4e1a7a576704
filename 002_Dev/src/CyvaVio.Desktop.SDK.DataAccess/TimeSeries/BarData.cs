using System.Collections.Generic;
using System.Diagnostics;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    /// <summary>
    /// Represents time series bar data.
    /// </summary>
    [DebuggerDisplay("O:{Open} H:{High} L:{Low} C:{Close}")]
    public class BarData : Data, IBarData
    {
        private readonly double? close;
        private readonly int? count;
        private readonly double? high;
        private readonly double? low;
        private readonly double? open;
        private readonly double? volume;

        /// <summary>
        /// Class that represents a time series bar.
        /// </summary>
        /// <param name="record">The dictionary containing the data for this record.</param>
        public BarData(IDictionary<string, object> record) : base(record, TimezoneType.GMT)
        {
            object val;

            if (record.TryGetValue("CLOSE", out val))
            {
                this.close = (double)val;
            }

            if (record.TryGetValue("HIGH", out val))
            {
                this.high = (double)val;
            }

            if (record.TryGetValue("LOW", out val))
            {
                this.low = (double)val;
            }

            if (record.TryGetValue("OPEN", out val))
            {
                this.open = (double)val;
            }

            if (record.TryGetValue("VOLUME", out val))
            {
                this.volume = (double)val;
            }

            if (record.TryGetValue("COUNT", out val))
            {
                this.count = (int)val;
            }
        }

        /// <summary>
        /// Gets a value representing the 'Open' field.
        /// </summary>
        public double? Open
        {
            get { return this.open; }
        }

        /// <summary>
        /// Gets a value representing the 'High' field.
        /// </summary>
        public double? High
        {
            get { return this.high; }
        }

        /// <summary>
        /// Gets a value representing the 'Low' field.
        /// </summary>
        public double? Low
        {
            get { return this.low; }
        }

        /// <summary>
        /// Gets a value representing the 'Close' field.
        /// </summary>
        public double? Close
        {
            get { return this.close; }
        }

        /// <summary>
        /// Gets a value representing the 'Volume' field.
        /// </summary>
        public double? Volume
        {
            get { return this.volume; }
        }

        /// <summary>
        /// Gets a value representing the 'Count' field.
        /// </summary>
        public int? Count
        {
            get { return this.count; }
        }
    }
}
