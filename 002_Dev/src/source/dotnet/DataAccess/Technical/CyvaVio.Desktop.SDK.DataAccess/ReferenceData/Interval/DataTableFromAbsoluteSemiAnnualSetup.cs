/*
 * Fluent step for fiscal half-years. It keeps a starting year and half; given an end point or a
 * number of points, it stores semi-annual settings in the base part and returns the request setup
 * to continue the chain.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    class DataTableFromAbsoluteSemiAnnualSetup : DataTableIntervalPart, IDataTableFromAbsoluteSemiAnnualSetup
    {
        #region Constructor

        public DataTableFromAbsoluteSemiAnnualSetup(IDataTableRequestSetup dataTableRequestSetup, int year, SemiAnnual semiAnnual)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            fromYear = year;

            fromSemiAnnual = semiAnnual;
        }

        #endregion

        #region Public Methods

        public IDataTableRequestSetup To(int year, SemiAnnual semiAnnual)
        {
            // Each end method overwrites Settings, so only the last call on this instance counts.
            Settings = new DataTableAbsoluteIntervalSettings(fromYear, year, (int)fromSemiAnnual, (int)semiAnnual, null, IntervalType.FiscalSemiAnnual);
            return dataTableRequestSetup;
        }

        public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
        {
            // Only the start and the point count are set; the end year and end half stay null.
            Settings = new DataTableAbsoluteIntervalSettings(fromYear, null, (int)fromSemiAnnual, null, numberOfPoints, IntervalType.FiscalSemiAnnual);
            return dataTableRequestSetup;
        }

        #endregion

        #region Instance Fields

        private readonly IDataTableRequestSetup dataTableRequestSetup;

        private readonly int fromYear;

        private readonly SemiAnnual fromSemiAnnual;

        #endregion
    }
}
