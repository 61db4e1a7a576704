/*
 * Fluent step that remembers a starting year and quarter. When it is finished with an end point or
 * a number of points, it stores fiscal-quarter settings in the base part and returns the request
 * setup so the chain can continue.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    class DataTableFromAbsoluteQuarterSetup : DataTableIntervalPart, IDataTableFromAbsoluteQuarterSetup
    {
        #region Constructor

        public DataTableFromAbsoluteQuarterSetup(IDataTableRequestSetup dataTableRequestSetup, int year, Quarter quarter)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            fromYear = year;

            fromQuarter = quarter;
        }

        #endregion

        #region Public Methods

        public IDataTableRequestSetup To(int year, Quarter quarter)
        {
            // Example: fromYear 2015 and To(2017, q) give From 2015, To 2017 and no point count. A
            // later call on this instance replaces these settings.
            Settings = new DataTableAbsoluteIntervalSettings(fromYear, year, (int)fromQuarter, (int)quarter, null, IntervalType.FiscalQuarter);
            return dataTableRequestSetup;
        }

        public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
        {
            // With a point count, the end year and end quarter stay null.
            Settings = new DataTableAbsoluteIntervalSettings(fromYear, null, (int) fromQuarter, null, numberOfPoints, IntervalType.FiscalQuarter);
            return dataTableRequestSetup;
        }

        #endregion

        #region Instance Fields

        private readonly IDataTableRequestSetup dataTableRequestSetup;

        private readonly int fromYear;

        private readonly Quarter fromQuarter;

        #endregion
    }
}
