namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    internal interface IDataTableFromRelativeQuarterSetup
    {
        /// <summary>
        /// The number of Quarters unit in the past
        /// </summary>
        /// <param name="numberOfQuarters">The number of Quarters units.</param>
        /// <returns></returns>
        IDataTableRequestSetup To(int numberOfQuarters);

        /// <summary>
        /// Specifies that the To date will be the latest availble in the reulst set.
        /// </summary>
        /// <returns></returns>
        IDataTableRequestSetup ToNow();

        /// <summary>
        /// Specifies that we want this number of points in the output.
        /// </summary>
        /// <param name="numberOfPoints">number of points to return in the result set.</param>
        /// <returns></returns>
        IDataTableRequestSetup WithNumberOfPoints(int numberOfPoints);
    }
}
