/*
 * Finishes a fiscal half-year interval whose start was given earlier as a relative count of
 * half-years. To, ToNow and WithNumberOfPoints each overwrite the inherited Settings with relative
 * interval settings and return the shared request setup. A later call on the same step replaces
 * the interval from an earlier call.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    internal class DataTableFromRelativeSemiAnnualSetup : DataTableIntervalPart, IDataTableFromRelativeSemiAnnualSetup
    {
        private readonly int fromNumberOfSemiAnnuals;
        private readonly IDataTableRequestSetup dataTableRequestSetup;

        public DataTableFromRelativeSemiAnnualSetup(IDataTableRequestSetup dataTableRequestSetup, int fromNumberOfSemiAnnuals)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            this.fromNumberOfSemiAnnuals = fromNumberOfSemiAnnuals;
        }

        public IDataTableRequestSetup To(int numberOfSemiAnnuals)
        {
            Settings = new DataTableRelativeIntervalSettings(fromNumberOfSemiAnnuals, numberOfSemiAnnuals, null, IntervalType.FiscalSemiAnnual);

            return dataTableRequestSetup;
        }

        public IDataTableRequestSetup ToNow()
        {
            return To(0);
        }

        public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
        {
            // The end offset stays null and numberOfPoints sizes the interval instead: From(2)
            // then WithNumberOfPoints(6) stores 2, null, 6.
            Settings = new DataTableRelativeIntervalSettings(fromNumberOfSemiAnnuals, null, numberOfPoints, IntervalType.FiscalSemiAnnual);

            return dataTableRequestSetup;
        }
    }
}
