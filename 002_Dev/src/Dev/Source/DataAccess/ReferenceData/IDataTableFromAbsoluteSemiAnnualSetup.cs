namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    internal interface IDataTableFromAbsoluteSemiAnnualSetup
    {
        /// <summary>
        /// Specifies the "To" date of hte time-series request
        /// </summary>
        /// <param name="year">The year to go to (at end).</param>
        /// <param name="semiAnnual">The SemiAnnual to go to (at end)/</param>
        /// <returns></returns>
        IDataTableRequestSetup To(int year, SemiAnnual semiAnnual);

        /// <summary>
        /// Specifies thet we want this number of points in the output
        /// </summary>
        /// <param name="numberOfPoints">The number of points to return in the result set.</param>
        /// <returns></returns>
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }
}
