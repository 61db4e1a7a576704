/*
 * Maps a YearType to the year-based IntervalType used by the year steps: Calendar becomes
 * CalendarYear and Fiscal becomes FiscalYear.
 */
using System;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    internal static class Extensions
    {
        internal static IntervalType ToIntervalType(this YearType yearType)
        {
            switch (yearType)
            {
                case YearType.Calendar:
                    return IntervalType.CalendarYear;
                case YearType.Fiscal:
                    return IntervalType.FiscalYear;
                default:
                    // Any other value, such as an integer cast to YearType, throws here.
                    throw new ArgumentOutOfRangeException("yearType");
            }
        }
    }
}
