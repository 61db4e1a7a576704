/*
 * Finishes a fiscal-quarter interval whose end year and quarter were fixed first. It uses the
 * six-value form of absolute interval settings, which carries a year and a period for each side,
 * and returns the shared request setup.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    internal class DataTableToAbsoluteQuarterSetup : DataTableIntervalPart, IDataTableToAbsoluteQuarterSetup
    {
        private readonly IDataTableRequestSetup dataTableRequestSetup;
        private readonly int toYear;
        private readonly Quarter toQuarter;

        public DataTableToAbsoluteQuarterSetup(IDataTableRequestSetup dataTableRequestSetup, int year, Quarter quarter)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            toYear = year;
            toQuarter = quarter;
        }

        public IDataTableRequestSetup From(int year, Quarter quarter)
        {
            // Quarters are passed as their integer enum values next to the years. From supplies
            // the start pair, so both ends are set and the point count is null.
            Settings = new DataTableAbsoluteIntervalSettings(year, toYear, (int) quarter, (int) toQuarter, null, IntervalType.FiscalQuarter);

            return dataTableRequestSetup;
        }

        public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
        {
            // Only the end pair is known, so the start year and start quarter are null and
            // numberOfPoints sizes the interval.
            Settings = new DataTableAbsoluteIntervalSettings(null, toYear, null, (int) toQuarter, numberOfPoints, IntervalType.FiscalQuarter);

            return dataTableRequestSetup;
        }
    }
}
