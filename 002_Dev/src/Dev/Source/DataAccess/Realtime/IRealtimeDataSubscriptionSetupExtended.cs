namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Realtime data subscription setup that can use a specific data model.
    /// </summary>
    internal interface IRealtimeDataSubscriptionSetupExtended : IRealtimeDataSubscriptionSetup
    {
        /// <summary>
        ///     Sets the data model to use.
        /// </summary>
        /// <param name="dataModel"> The data model. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup WithDataModel(string dataModel);
    }
}
