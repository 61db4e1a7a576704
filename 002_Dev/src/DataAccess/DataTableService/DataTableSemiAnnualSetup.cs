namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
	/// <summary>
	/// Second step for fiscal half-year intervals, which chooses the bound that is fixed first.
	/// That bound is either absolute (a year plus a SemiAnnual value) or relative (a count of
	/// half-years). Each method creates the matching step holding only that bound, passes it
	/// through AddPart and returns it, so the remaining bound or a point count is chosen next.
	/// </summary>
	internal class DataTableSemiAnnualSetup : DataTableIntervalPart, IDataTableSemiAnnualSetup
	{
		private readonly IDataTableRequestSetup dataTableRequestSetup;

		public DataTableSemiAnnualSetup(IDataTableRequestSetup dataTableRequestSetup)
		{
			this.dataTableRequestSetup = dataTableRequestSetup;
		}

		public IDataTableFromAbsoluteSemiAnnualSetup From(int year, SemiAnnual semiAnnual)
		{
			return AddPart(new DataTableFromAbsoluteSemiAnnualSetup(dataTableRequestSetup, year, semiAnnual));
		}

		public IDataTableFromRelativeSemiAnnualSetup From(int numberOfSemiAnnuals)
		{
			return AddPart(new DataTableFromRelativeSemiAnnualSetup(dataTableRequestSetup, numberOfSemiAnnuals));
		}

		public IDataTableToAbsoluteSemiAnnualSetup To(int year, SemiAnnual semiAnnual)
		{
			return AddPart(new DataTableToAbsoluteSemiAnnualSetup(dataTableRequestSetup, year, semiAnnual));
		}

		public IDataTableToRelativeSemiAnnualSetup To(int numberOfSemiAnnuals)
		{
			return AddPart(new DataTableToRelativeSemiAnnualSetup(dataTableRequestSetup, numberOfSemiAnnuals));
		}
	}
}
