namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    /// <summary>
    /// Finishes a calendar or fiscal year interval whose end year was fixed first. It writes
    /// four-value absolute settings, with yearType mapped through ToIntervalType, and returns the
    /// shared request setup.
    /// </summary>
    internal class DataTableToAbsoluteYearSetup : DataTableIntervalPart, IDataTableToAbsoluteYearSetup
    {
        private readonly YearType yearType;
        private readonly int toYear;
        private readonly IDataTableRequestSetup dataTableRequestSetup;

        public DataTableToAbsoluteYearSetup(IDataTableRequestSetup dataTableRequestSetup, int year, YearType yearType)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            toYear = year;
            this.yearType = yearType;
        }

        public IDataTableRequestSetup From(int year)
        {
            Settings = new DataTableAbsoluteIntervalSettings(year, toYear, null, yearType.ToIntervalType());

            return dataTableRequestSetup;
        }

        public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
        {
            // No start year is given; numberOfPoints takes its place, e.g. ToYear(2020) then
            // WithNumberOfPoints(5) stores null, 2020, 5.
            Settings = new DataTableAbsoluteIntervalSettings(null, toYear, numberOfPoints, yearType.ToIntervalType());

            return dataTableRequestSetup;
        }
    }
}
