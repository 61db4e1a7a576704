/*
 * Holds the start year and year type chosen in the previous step, then finishes the interval with
 * either an end year or a point count. Each finish writes absolute interval settings into the
 * inherited Settings and returns the original request setup, so the caller can keep chaining on
 * it.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    internal class DataTableFromAbsoluteYearSetup : DataTableIntervalPart, IDataTableFromAbsoluteYearSetup
    {
        private readonly YearType yearType;
        private readonly int fromYear;
        private readonly IDataTableRequestSetup dataTableRequestSetup;

        public DataTableFromAbsoluteYearSetup(IDataTableRequestSetup dataTableRequestSetup, int year, YearType yearType)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            fromYear = year;
            this.yearType = yearType;
        }

        public IDataTableRequestSetup To(int year)
        {
            // Both years bound the interval here, so the point count is null: FromYear(2010) then
            // To(2015) stores 2010, 2015, null.
            Settings = new DataTableAbsoluteIntervalSettings(fromYear, year, null, yearType.ToIntervalType());

            return dataTableRequestSetup;
        }

        public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
        {
            Settings = new DataTableAbsoluteIntervalSettings(fromYear, null, numberOfPoints, yearType.ToIntervalType());

            return dataTableRequestSetup;
        }
    }
}
