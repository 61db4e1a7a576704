namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
	/// <summary>
	/// Finishes a fiscal half-year interval whose end year and SemiAnnual value were fixed first.
	/// It writes six-value absolute interval settings into Settings and returns the shared request
	/// setup.
	/// </summary>
	internal class DataTableToAbsoluteSemiAnnualSetup : DataTableIntervalPart, IDataTableToAbsoluteSemiAnnualSetup
	{
		private readonly IDataTableRequestSetup dataTableRequestSetup;
		private readonly int toYear;
		private readonly SemiAnnual toSemiAnnual;

		public DataTableToAbsoluteSemiAnnualSetup(IDataTableRequestSetup dataTableRequestSetup, int year, SemiAnnual semiAnnual)
		{
			this.dataTableRequestSetup = dataTableRequestSetup;
			toYear = year;
			toSemiAnnual = semiAnnual;
		}

		public IDataTableRequestSetup From(int year, SemiAnnual semiAnnual)
		{
			Settings = new DataTableAbsoluteIntervalSettings(year, toYear, (int)semiAnnual, (int)toSemiAnnual, null, IntervalType.FiscalSemiAnnual);

			return dataTableRequestSetup;
		}

		public IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints)
		{
			// Only the end pair is known here, so the start year and start half are null and
			// numberOfPoints sizes the interval instead.
			Settings = new DataTableAbsoluteIntervalSettings(null, toYear, null, (int)toSemiAnnual, numberOfPoints, IntervalType.FiscalSemiAnnual);

			return dataTableRequestSetup;
		}
	}
}
