namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
	/// <summary>
	/// Finishes a fiscal half-year interval whose end was given first as a relative count of
	/// half-years. Each completion overwrites Settings with relative interval settings and returns
	/// the shared request setup.
	/// </summary>
	internal class DataTableToRelativeSemiAnnualSetup : DataTableIntervalPart, IDataTableToRelativeSemiAnnualSetup
	{
		private readonly int toNumberOfSemiAnnuals;
		private readonly IDataTableRequestSetup dataTableRequestSetup;

		public DataTableToRelativeSemiAnnualSetup(IDataTableRequestSetup dataTableRequestSetup, int toNumberOfSemiAnnuals)
		{
			this.dataTableRequestSetup = dataTableRequestSetup;
			this.toNumberOfSemiAnnuals = toNumberOfSemiAnnuals;
		}

		public IDataTableRequestSetup From(int numberOfSemiAnnuals)
		{
			Settings = new DataTableRelativeIntervalSettings(numberOfSemiAnnuals, toNumberOfSemiAnnuals, null, IntervalType.FiscalSemiAnnual);

			return dataTableRequestSetup;
		}

		public IDataTableRequestSetup FromNow()
		{
			return From(0);
		}

		public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
		{
			// The start offset is null here; only the end offset and numberOfPoints describe the
			// interval.
			Settings = new DataTableRelativeIntervalSettings(null, toNumberOfSemiAnnuals, numberOfPoints, IntervalType.FiscalSemiAnnual);

			return dataTableRequestSetup;
		}
	}
}
