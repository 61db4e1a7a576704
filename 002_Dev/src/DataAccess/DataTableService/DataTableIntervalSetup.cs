/*
 * Entry step for choosing the period unit of a data table interval. Each property builds a new
 * unit-specific setup bound to the same request setup, passes it through AddPart and returns the
 * result.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    internal class DataTableIntervalSetup : DataTableIntervalPart, IDataTableIntervalSetup
    {
        private readonly IDataTableRequestSetup dataTableRequestSetup;

        public DataTableIntervalSetup(IDataTableRequestSetup dataTableRequestSetup)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
        }

        /// <summary>
        /// A new step is created on every read, so reading the property twice yields two separate
        /// steps.
        /// </summary>
        public IDataTableYearSetup CalendarYear
        {
            get { return AddPart(new DataTableYearSetup(dataTableRequestSetup, YearType.Calendar)); }
        }

        public IDataTableYearSetup FiscalYear
        {
            get { return AddPart(new DataTableYearSetup(dataTableRequestSetup, YearType.Fiscal)); }
        }

        public IDataTableQuarterSetup FiscalQuarter
        {
            get { return AddPart(new DataTableQuarterSetup(dataTableRequestSetup)); }
        }

		public IDataTableSemiAnnualSetup FiscalSemiAnnual
		{
			get { return AddPart(new DataTableSemiAnnualSetup(dataTableRequestSetup)); }
		}
    }
}
