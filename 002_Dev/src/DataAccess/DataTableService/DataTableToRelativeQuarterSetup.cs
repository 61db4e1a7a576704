namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    /// <summary>
    /// Finishes a fiscal-quarter interval whose end was given first as a relative quarter count.
    /// From, FromNow and WithNumberOfPoints each overwrite Settings with relative interval settings
    /// and return the shared request setup.
    /// </summary>
    internal class DataTableToRelativeQuarterSetup : DataTableIntervalPart, IDataTableToRelativeQuarterSetup
    {
        private readonly int toNumberOfQuarters;
        private readonly IDataTableRequestSetup dataTableRequestSetup;

        public DataTableToRelativeQuarterSetup(IDataTableRequestSetup dataTableRequestSetup, int toNumberOfQuarters)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            this.toNumberOfQuarters = toNumberOfQuarters;
        }

        public IDataTableRequestSetup From(int numberOfQuarters)
        {
            Settings = new DataTableRelativeIntervalSettings(numberOfQuarters, toNumberOfQuarters, null, IntervalType.FiscalQuarter);

            return dataTableRequestSetup;
        }

        public IDataTableRequestSetup FromNow()
        {
            // FromNow is From(0): To(8) then FromNow() stores From 0, To 8, no point count,
            // FiscalQuarter.
            return From(0);
        }

        public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
        {
            Settings = new DataTableRelativeIntervalSettings(null, toNumberOfQuarters, numberOfPoints, IntervalType.FiscalQuarter);

            return dataTableRequestSetup;
        }
    }
}
