/*
 * Finishes a calendar or fiscal year interval whose start was given earlier as a relative year
 * count. Each completion overwrites the inherited Settings with relative interval settings and
 * returns the shared request setup, so chaining continues there.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    internal class DataTableFromRelativeYearSetup : DataTableIntervalPart, IDataTableFromRelativeYearSetup
    {
        private readonly YearType yearType;
        private readonly int fromNumberOfYears;
        private readonly IDataTableRequestSetup dataTableRequestSetup;

        public DataTableFromRelativeYearSetup(IDataTableRequestSetup dataTableRequestSetup, int fromNumberOfYears, YearType yearType)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            this.fromNumberOfYears = fromNumberOfYears;
            this.yearType = yearType;
        }

        public IDataTableRequestSetup To(int numberOfYears)
        {
            // yearType is mapped to CalendarYear or FiscalYear only at this point. An undefined
            // YearType value therefore fails when the interval is completed, not when the step is
            // built.
            Settings = new DataTableRelativeIntervalSettings(fromNumberOfYears, numberOfYears, null, yearType.ToIntervalType());

            return dataTableRequestSetup;
        }

        public IDataTableRequestSetup ToNow()
        {
            return To(0);
        }

        public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
        {
            Settings = new DataTableRelativeIntervalSettings(fromNumberOfYears, null, numberOfPoints, yearType.ToIntervalType());

            return dataTableRequestSetup;
        }
    }
}
