using System.Collections.Generic;
using System.Globalization;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    /// <summary>
    /// Formats interval settings into the parameters appended to each data-table field, in the field-parameter syntax
    /// of <see cref="IDataTableService"/> (<c>FIELD(K=V;K=V)</c>):
    /// <list type="bullet">
    /// <item>relative: <c>Frq=CY|FY|FQ|FS;SDate=-{from};EDate=-{to};NbPoints={n}</c> (0 is written <c>0</c>);</item>
    /// <item>absolute years: <c>Frq=CY|FY;SDate={fromYear};EDate={toYear};NbPoints={n}</c>;</item>
    /// <item>quarters: <c>Frq=FQ;SDate=2015Q1;EDate=2016Q4</c>; semi-annuals: <c>Frq=FS;SDate=2015S1;EDate=2016S2</c>.</item>
    /// </list>
    /// A part that was not chosen is left out.
    /// </summary>
    internal class DataTableIntervalSettingsFormatter : IDataTableIntervalSettingsFormatter
    {
        #region Public Methods

        /// <summary>
        /// Formats settings counted in periods back from now.
        /// </summary>
        public string FormatRelativeSettings(int? from, int? to, int? numberOfPoints, IntervalType intervalType)
        {
            return Format(intervalType, from.HasValue ? Relative(from.Value) : null, to.HasValue ? Relative(to.Value) : null, numberOfPoints);
        }

        /// <summary>
        /// Formats settings given by years.
        /// </summary>
        public string FormatAbsoluteSettings(int? fromYear, int? toYear, int? numberOfPoints, IntervalType intervalType)
        {
            return Format(intervalType, Year(fromYear), Year(toYear), numberOfPoints);
        }

        /// <summary>
        /// Formats settings given by year and quarter or semi-annual.
        /// </summary>
        public string FormatAbsoluteSettings(int? fromYear, int? toYear, int? fromNumberOfUnit, int? toNumberOfUnit, int? numberOfPoints, IntervalType intervalType)
        {
            var unit = intervalType == IntervalType.FiscalSemiAnnual ? "S" : "Q";
            return Format(intervalType, YearUnit(fromYear, fromNumberOfUnit, unit), YearUnit(toYear, toNumberOfUnit, unit), numberOfPoints);
        }

        #endregion

        #region Non-Public Methods

        private static string Format(IntervalType intervalType, string startDate, string endDate, int? numberOfPoints)
        {
            var parts = new List<string> { "Frq=" + Frequency(intervalType) };
            if (startDate != null)
                parts.Add("SDate=" + startDate);
            if (endDate != null)
                parts.Add("EDate=" + endDate);
            if (numberOfPoints.HasValue)
                parts.Add("NbPoints=" + numberOfPoints.Value.ToString(CultureInfo.InvariantCulture));
            return string.Join(";", parts);
        }

        private static string Frequency(IntervalType intervalType)
        {
            switch (intervalType)
            {
                case IntervalType.CalendarYear:
                    return "CY";
                case IntervalType.FiscalYear:
                    return "FY";
                case IntervalType.FiscalQuarter:
                    return "FQ";
                default:
                    return "FS";
            }
        }

        private static string Relative(int periodsBack)
        {
            return (-periodsBack).ToString(CultureInfo.InvariantCulture);
        }

        private static string Year(int? year)
        {
            return year.HasValue ? year.Value.ToString(CultureInfo.InvariantCulture) : null;
        }

        private static string YearUnit(int? year, int? unit, string unitLetter)
        {
            return year.HasValue && unit.HasValue
                ? string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", year.Value, unitLetter, unit.Value)
                : null;
        }

        #endregion
    }
}
