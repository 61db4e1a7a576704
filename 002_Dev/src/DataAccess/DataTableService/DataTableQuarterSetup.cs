/*
 * Second step for fiscal-quarter intervals, which chooses the bound that is fixed first. That
 * bound is either absolute (a year plus a quarter) or relative (a quarter count). Each method
 * creates the matching step holding only that bound, passes it through AddPart and returns it. The
 * other bound or a point count can then follow on the returned step.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    internal class DataTableQuarterSetup : DataTableIntervalPart, IDataTableQuarterSetup
    {
        private readonly IDataTableRequestSetup dataTableRequestSetup;

        public DataTableQuarterSetup(IDataTableRequestSetup dataTableRequestSetup)
        {
            this.dataTableRequestSetup = dataTableRequestSetup;
        }

        public IDataTableFromAbsoluteQuarterSetup From(int year, Quarter quarter)
        {
            return AddPart(new DataTableFromAbsoluteQuarterSetup(dataTableRequestSetup, year, quarter));
        }

        public IDataTableFromRelativeQuarterSetup From(int numberOfQuarters)
        {
            return AddPart(new DataTableFromRelativeQuarterSetup(dataTableRequestSetup, numberOfQuarters));
        }

        public IDataTableToAbsoluteQuarterSetup To(int year, Quarter quarter)
        {
            return AddPart(new DataTableToAbsoluteQuarterSetup(dataTableRequestSetup, year, quarter));
        }

        public IDataTableToRelativeQuarterSetup To(int numberOfQuarters)
        {
            return AddPart(new DataTableToRelativeQuarterSetup(dataTableRequestSetup, numberOfQuarters));
        }
    }
}
