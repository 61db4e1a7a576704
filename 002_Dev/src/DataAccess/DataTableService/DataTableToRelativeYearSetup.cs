namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    /// <summary>
    /// Finishes a calendar or fiscal year interval whose end was given first as a relative year
    /// count. Each completion overwrites the inherited Settings with relative interval settings,
    /// mapping yearType through ToIntervalType, and returns the shared request setup.
    /// </summary>
    internal class DataTableToRelativeYearSetup : DataTableIntervalPart, IDataTableToRelativeYearSetup
    {
        private readonly YearType yearType;
        private readonly int toNumberOfYears;
        private readonly IDataTableRequestSetup dataTableRequestSetup;

        public DataTableToRelativeYearSetup(IDataTableRequestSetup dataTableRequestSetup, int fromNumberOfYears, YearType yearType)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            // The constructor's fromNumberOfYears argument is this step's end offset and is kept
            // as toNumberOfYears.
            toNumberOfYears = fromNumberOfYears;
            this.yearType = yearType;
        }

        public IDataTableRequestSetup From(int numberOfYears)
        {
            Settings = new DataTableRelativeIntervalSettings(numberOfYears, toNumberOfYears, null, yearType.ToIntervalType());

            return dataTableRequestSetup;
        }

        public IDataTableRequestSetup FromNow()
        {
            return From(0);
        }

        public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
        {
            // With no start offset, numberOfPoints sizes the interval relative to the stored end
            // offset.
            Settings = new DataTableRelativeIntervalSettings(null, toNumberOfYears, numberOfPoints, yearType.ToIntervalType());

            return dataTableRequestSetup;
        }
    }
}
