using System;
using System.Diagnostics;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    /// <summary>
    /// A trading session (phase) of an instrument.
    /// </summary>
    [DebuggerDisplay("{PhaseName} {FromTime}-{ToTime}")]
    public class TradingSession
    {
        private readonly DateRange dates;
        private readonly DayRange days;
        private readonly DateTime fromTime;
        private readonly bool isSpecialTradingDay;
        private readonly string phaseName;
        private readonly string timeZone;
        private readonly DateTime toTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="TradingSession"/> class.
        /// </summary>
        public TradingSession(string timeZone, string phaseName, DateRange dates, DayRange days, DateTime fromTime, DateTime toTime,
                              bool isSpecialTradingDay)
        {
            this.timeZone = timeZone;
            this.phaseName = phaseName;
            this.dates = dates;
            this.days = days;
            this.fromTime = fromTime;
            this.toTime = toTime;
            this.isSpecialTradingDay = isSpecialTradingDay;
        }

        internal TradingSession(TSAssetTradingSessionRecord record)
            : this(record.TimeZone, record.PhaseName, new DateRange(record.FromDate, record.ToDate),
                   new DayRange(record.FromDay.ToDayOfWeek(), record.ToDay.ToDayOfWeek()), record.FromTime, record.ToTime,
                   record.IsSpecialTradingDay)
        {
        }

        /// <summary>Gets the time zone of the session times.</summary>
        public string TimeZone
        {
            get { return timeZone; }
        }

        /// <summary>Gets the name of the session phase.</summary>
        public string PhaseName
        {
            get { return phaseName; }
        }

        /// <summary>Gets the dates the session applies to.</summary>
        public DateRange Dates
        {
            get { return dates; }
        }

        /// <summary>Gets the week days the session applies to.</summary>
        public DayRange Days
        {
            get { return days; }
        }

        /// <summary>Gets the time the session opens.</summary>
        public DateTime FromTime
        {
            get { return fromTime; }
        }

        /// <summary>Gets the time the session closes.</summary>
        public DateTime ToTime
        {
            get { return toTime; }
        }

        /// <summary>Gets a value indicating whether the session is on a special trading day.</summary>
        public bool IsSpecialTradingDay
        {
            get { return isSpecialTradingDay; }
        }
    }
}
