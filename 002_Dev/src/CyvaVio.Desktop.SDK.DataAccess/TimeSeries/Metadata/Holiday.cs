using System;
using System.Diagnostics;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    /// <summary>
    /// A holiday of an instrument.
    /// </summary>
    [DebuggerDisplay("{Start} to {End} ({Type})")]
    public class Holiday
    {
        private readonly DateTime end;
        private readonly bool isWholeDay;
        private readonly DateTime start;
        private readonly HolidayType type;

        /// <summary>
        /// Initializes a new instance of the <see cref="Holiday"/> class.
        /// </summary>
        public Holiday(DateTime start, DateTime end, bool isWholeDay, HolidayType type)
        {
            this.start = start;
            this.end = end;
            this.isWholeDay = isWholeDay;
            this.type = type;
        }

        internal Holiday(TSAssetHolidayRecord record)
            : this(record.Start, record.End, record.IsWholeDay, record.Type.ToHolidayType())
        {
        }

        /// <summary>Gets the start of the holiday.</summary>
        public DateTime Start
        {
            get { return start; }
        }

        /// <summary>Gets the end of the holiday.</summary>
        public DateTime End
        {
            get { return end; }
        }

        /// <summary>Gets a value indicating whether the holiday lasts the whole day.</summary>
        public bool IsWholeDay
        {
            get { return isWholeDay; }
        }

        /// <summary>Gets who defined the holiday.</summary>
        public HolidayType Type
        {
            get { return type; }
        }
    }
}
