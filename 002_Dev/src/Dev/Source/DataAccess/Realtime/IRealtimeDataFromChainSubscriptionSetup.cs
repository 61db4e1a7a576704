using System;
using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Realtime data for chain subscription setup interface.
    /// </summary>
    public interface IRealtimeDataFromChainSubscriptionSetup
    {
        /// <summary>
        ///     Uses the specified chain RIC.
        /// </summary>
        /// <param name="chainRic"> The chain ric. </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup WithChainRic(string chainRic);

        /// <summary>
        ///     Uses a list of fields.
        /// </summary>
        /// <param name="fields"> The list of fields. </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup WithFields(IEnumerable<string> fields);

        /// <summary>
        ///     Uses a list of fields.
        /// </summary>
        /// <param name="field"> The field. </param>
        /// <param name="additionalFields">Additional fields. </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup WithFields(string field, params string[] additionalFields);

        /// <summary>
        ///     Uses a field.
        /// </summary>
        /// <param name="field"> The field. </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup WithField(string field);
        /// <summary>
        ///     Uses all fields.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup WithAllFields();

        /// <summary>
        ///     Sets the data feed to use.
        /// </summary>
        /// <param name="feed">
        ///     From which  host the data should be sent. Exsisting feed types is described by <see cref="ReferenceData.FeedName" />.
        /// </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup WithFeed(string feed);
        /// <summary>
        ///     Sets the time and date mode.
        /// </summary>
        /// <param name="timeAndDateMode"> The time and date mode. </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup WithTimeAndDateMode(TimeAndDateMode timeAndDateMode);

        /// <summary>
        ///     Sets whether a header is required.
        /// </summary>
        /// <param name="includeHeader"> if set to <c>true</c> include header. </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup WithHeader(bool includeHeader);
        /// <summary>
        ///     Executed when some data is updated.
        /// </summary>
        /// <param name="dataUpdatesCallback"> The data updates callback. </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup OnDataUpdated(Action<IRealtimeUpdateDictionary> dataUpdatesCallback);

        /// <summary>
        ///     Executed when some status is updated.
        /// </summary>
        /// <param name="statusUpdatesCallback"> The status updates callback. </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup OnStatusUpdated(Action<InstrumentStateUpdate> statusUpdatesCallback);
        /// <summary>
        ///     Executed when a chain is updated.
        /// </summary>
        /// <param name="chainUpdatesCallback"> The chain updates callback. </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup OnChainUpdated(Action<ChainWithDataChunk> chainUpdatesCallback);
        /// <summary>
        ///     Executed when a subscription error occurs.
        /// </summary>
        /// <param name="errorCallback"> The error callback. </param>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscriptionSetup" />. </returns>
        IRealtimeDataFromChainSubscriptionSetup OnError(Action<DataFromChainError> errorCallback);
        /// <summary>
        ///     Creates the subscription.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscription" />. </returns>
        IRealtimeDataFromChainSubscription Create();

        /// <summary>
        ///     Creates and starts the subscription.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscription" />. </returns>
        IRealtimeDataFromChainSubscription CreateAndStart();
    }
}
