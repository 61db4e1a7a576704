using System.Collections.Generic;
using System.Diagnostics;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    /// <summary>
    /// Represents time series tick data.
    /// </summary>
    [DebuggerDisplay("V:{Value} Vol:{Volume}")]
    public class TickData : Data, ITickData
    {
        private readonly double? value;
        private readonly double? volume;

        /// <summary>
        /// Initializes a new instance of the <see cref="TickData"/> class.
        /// </summary>
        /// <param name="record">The dictionary containing the data for this record.</param>
        public TickData(IDictionary<string, object> record)
            : base(record, TimezoneType.GMT)
        {
            object val;

            if (record.TryGetValue("VALUE", out val))
            {
                this.value = (double)val;
            }

            if (record.TryGetValue("VOLUME", out val))
            {
                this.volume = (double)val;
            }
        }

        /// <summary>
        /// Gets a value representing the 'Value' field.
        /// </summary>
        public double? Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// Gets a value representing the 'Volume' field.
        /// </summary>
        public double? Volume
        {
            get { return this.volume; }
        }
    }
}
