/*
 * Interval settings whose bounds are relative period counts.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    internal class DataTableRelativeIntervalSettings : DataTableIntervalSettings
    {
        public DataTableRelativeIntervalSettings(int? from, int? to, int? numberOfPoints, IntervalType intervalType) 
            : base(from, to, numberOfPoints, intervalType)
        {
        }

        /// <summary>
        /// Formatting goes to the formatter's relative method with the stored From, To and
        /// NumberOfPoints, any of which may be null, plus the interval type.
        /// </summary>
        public override string GetString(IDataTableIntervalSettingsFormatter formatter)
        {
            return formatter.FormatRelativeSettings(From, To, NumberOfPoints, IntervalType);
        }

    }
}
