/*
 * Holds absolute, year-based interval bounds. Each constructor accepts only the interval types it
 * can describe: whole years, or a year plus a quarter or half-year unit. GetString passes the
 * stored values to the formatter overload that matches the type.
 */
using System;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    class DataTableAbsoluteIntervalSettings : DataTableIntervalSettings
    {
        public DataTableAbsoluteIntervalSettings(int? fromYear, int? toYear, int? numberOfPoints, IntervalType intervalType)
            : base(fromYear, toYear, numberOfPoints, intervalType)
        {
            // The base constructor has already stored the values by the time this check throws.
            if (intervalType != IntervalType.FiscalYear && intervalType != IntervalType.CalendarYear)
            {
                throw new InvalidOperationException("Not a year");
            }
        }

        /// <summary>
        /// Units arrive as ints; the quarter and half-year setups cast their enum values before
        /// calling this.
        /// </summary>
        public DataTableAbsoluteIntervalSettings(int? fromYear, int? toYear, int? fromNumberOfUnit, int? toNumberOfUnit,
            int? numberOfPoints, IntervalType intervalType)
            : base(fromYear, toYear, fromNumberOfUnit, toNumberOfUnit, numberOfPoints, intervalType)
        {
            if (intervalType != IntervalType.FiscalQuarter && intervalType != IntervalType.FiscalSemiAnnual)
            {
                throw new InvalidOperationException("Not a composed interval");
            }
        }

        /// <summary>
        /// The constructors admit only these four types. The year types leave FromUnit and ToUnit
        /// out of the formatter call.
        /// </summary>
        public override string GetString(IDataTableIntervalSettingsFormatter formatter)
        {
            switch (IntervalType)
            {
                case IntervalType.CalendarYear:
                case IntervalType.FiscalYear:
                    return formatter.FormatAbsoluteSettings(From, To, NumberOfPoints, IntervalType);
                case IntervalType.FiscalQuarter:
                case IntervalType.FiscalSemiAnnual:
                    return formatter.FormatAbsoluteSettings(From, To, FromUnit, ToUnit, NumberOfPoints, IntervalType);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
