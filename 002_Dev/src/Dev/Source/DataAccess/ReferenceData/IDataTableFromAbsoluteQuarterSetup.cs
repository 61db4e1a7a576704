namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    internal interface IDataTableFromAbsoluteQuarterSetup
    {
        /// <summary>
        /// Specify the "To" date of the time-series request
        /// </summary>
        /// <param name="year">The year to go to (ended).</param>
        /// <param name="quarter">The Quarter element of the date.</param>
        /// <returns></returns>
        IDataTableRequestSetup To(int year, Quarter quarter);

        /// <summary>
        /// Specifies that we want this number of points in the output
        /// </summary>
        /// <param name="numberOfPoints">number of points to return in the result set.  </param>
        /// <returns></returns>
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }
}
