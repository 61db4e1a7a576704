namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     The Realtime services: field data (<see cref="IRealtimeDataService" />), chains (<see cref="IChainService" />)
    ///     and data from a chain.
    /// </summary>
    public interface IRealtimeService : IRealtimeDataService, IChainService
    {
        #region Methods

        /// <summary>
        ///     Prepares a subscription to the data of a chain's constituents.
        /// </summary>
        IRealtimeDataFromChainSubscriptionSetup SetupDataFromChainSubscription();

        /// <summary>
        ///     Prepares a subscription to the data of the constituents of <paramref name="chainRic" />.
        /// </summary>
        /// <param name="chainRic">The chain RIC.</param>
        IRealtimeDataFromChainSubscriptionSetup SetupDataFromChainSubscription(string chainRic);

        #endregion
    }
}
