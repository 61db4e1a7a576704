/*
 * Finishes a fiscal-quarter interval whose start was given earlier as a relative quarter count.
 * To, ToNow and WithNumberOfPoints each overwrite Settings with relative interval settings and
 * return the shared request setup. A later call on the same object therefore replaces the interval
 * set by an earlier one.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    internal class DataTableFromRelativeQuarterSetup : DataTableIntervalPart, IDataTableFromRelativeQuarterSetup
    {
        private readonly int fromNumberOfQuarters;
        private readonly IDataTableRequestSetup dataTableRequestSetup;

        public DataTableFromRelativeQuarterSetup(IDataTableRequestSetup dataTableRequestSetup, int fromNumberOfQuarters)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            this.fromNumberOfQuarters = fromNumberOfQuarters;
        }

        public IDataTableRequestSetup To(int numberOfQuarters)
        {
            Settings = new DataTableRelativeIntervalSettings(fromNumberOfQuarters, numberOfQuarters, null, IntervalType.FiscalQuarter);

            return dataTableRequestSetup;
        }

        public IDataTableRequestSetup ToNow()
        {
            // Shorthand for an end offset of zero: From(4) then ToNow() stores From 4, To 0, no
            // point count, FiscalQuarter.
            return To(0);
        }

        public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
        {
            Settings = new DataTableRelativeIntervalSettings(fromNumberOfQuarters, null, numberOfPoints, IntervalType.FiscalQuarter);

            return dataTableRequestSetup;
        }
    }
}
