using System;
using System.Diagnostics;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    /// <summary>
    /// A time zone known to a feed.
    /// </summary>
    [DebuggerDisplay("{ShortName} GMT{GmtOffset}")]
    public class Timezone
    {
        private readonly int gmtOffset;
        private readonly bool hasSummerTime;
        private readonly string longName;
        private readonly string shortName;
        private readonly DateTime summerEnd;
        private readonly int summerOffset;
        private readonly DateTime summerStart;

        /// <summary>
        /// Initializes a new instance of the <see cref="Timezone"/> class.
        /// </summary>
        public Timezone(string shortName, string longName, int gmtOffset, bool hasSummerTime, int summerOffset, DateTime summerStart,
                        DateTime summerEnd)
        {
            this.shortName = shortName;
            this.longName = longName;
            this.gmtOffset = gmtOffset;
            this.hasSummerTime = hasSummerTime;
            this.summerOffset = summerOffset;
            this.summerStart = summerStart;
            this.summerEnd = summerEnd;
        }

        internal Timezone(TSAssetTimezoneRecord record)
            : this(record.ShortName, record.LongName, record.GmtOffset, record.HasSummerTime, record.SummerOffset, record.SummerStart,
                   record.SummerEnd)
        {
        }

        /// <summary>Gets the short name.</summary>
        public string ShortName
        {
            get { return shortName; }
        }

        /// <summary>Gets the long name.</summary>
        public string LongName
        {
            get { return longName; }
        }

        /// <summary>Gets the offset from GMT.</summary>
        public int GmtOffset
        {
            get { return gmtOffset; }
        }

        /// <summary>Gets a value indicating whether the zone has a summer time.</summary>
        public bool HasSummerTime
        {
            get { return hasSummerTime; }
        }

        /// <summary>Gets the summer time offset.</summary>
        public int SummerOffset
        {
            get { return summerOffset; }
        }

        /// <summary>Gets the start of the summer time.</summary>
        public DateTime SummerStart
        {
            get { return summerStart; }
        }

        /// <summary>Gets the end of the summer time.</summary>
        public DateTime SummerEnd
        {
            get { return summerEnd; }
        }
    }
}
