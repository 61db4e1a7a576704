/*
 * Extends the table interval so that it can render itself as a string by calling back into a
 * formatter. The formatter has one method for relative bounds and two for absolute ones, the
 * longer also taking from and to unit numbers.
 */
using System.Linq;
using CyvaVio.Desktop.SDK.Tools;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    enum YearType
    {
        Calendar,
        Fiscal
    }

    interface IDataTableIntervalSettings : IDataTableInterval
    {
        string GetString(IDataTableIntervalSettingsFormatter formatter);
    }

    interface IDataTableIntervalSettingsFormatter
    {
        string FormatRelativeSettings(int? from, int? to, int? numberOfPoints, IntervalType intervalType);
        string FormatAbsoluteSettings(int? fromYear, int? toYear, int? numberOfPoints, IntervalType intervalType);
        string FormatAbsoluteSettings(int? fromYear, int? toYear, int? fromNumberOfUnit, int? toNumberOfUnit, int? numberOfPoints, IntervalType intervalType);
    }
}
