namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    internal interface IDataTableFromAbsoluteYearSetup
    {
        /// <summary>
        /// Specify the "To" date of the time-series request
        /// </summary>
        /// <param name="year">The year we would like to go to.</param>
        /// <returns></returns>
        IDataTableRequestSetup To(int year);

        /// <summary>
        /// Specifies that we want this number of points in the output
        /// </summary>
        /// <param name="numberOfPoints">number of points to return in the result set.</param>
        /// <returns></returns>
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }
}
