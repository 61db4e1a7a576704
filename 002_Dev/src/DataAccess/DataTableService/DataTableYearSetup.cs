namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    /// <summary>
    /// Second step for calendar or fiscal year intervals, which chooses the bound that is fixed
    /// first. Each method creates the matching absolute or relative step, carrying the year type
    /// chosen earlier, passes it through AddPart and returns it. The remaining bound or a point
    /// count is then set on that returned step.
    /// </summary>
    internal class DataTableYearSetup : DataTableIntervalPart, IDataTableYearSetup
    {
        private readonly YearType yearType;
        private readonly IDataTableRequestSetup dataTableRequestSetup;

        public DataTableYearSetup(IDataTableRequestSetup dataTableRequestSetup, YearType yearType)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
            this.yearType = yearType;
        }

        /// <summary>
        /// FromYear/ToYear and From/To take a single int each, so absolute and relative steps are
        /// told apart by method name rather than by overload.
        /// </summary>
        public IDataTableFromAbsoluteYearSetup FromYear(int year)
        {
            return AddPart(new DataTableFromAbsoluteYearSetup(dataTableRequestSetup, year, yearType));
        }

        public IDataTableFromRelativeYearSetup From(int numberOfYears)
        {
            return AddPart(new DataTableFromRelativeYearSetup(dataTableRequestSetup, numberOfYears, yearType));
        }

        public IDataTableToAbsoluteYearSetup ToYear(int year)
        {
            return AddPart(new DataTableToAbsoluteYearSetup(dataTableRequestSetup, year, yearType));
        }

        public IDataTableToRelativeYearSetup To(int numberOfYears)
        {
            return AddPart(new DataTableToRelativeYearSetup(dataTableRequestSetup, numberOfYears, yearType));
        }
    }
}
