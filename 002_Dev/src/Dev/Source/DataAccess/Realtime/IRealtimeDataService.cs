using System;
using System.Collections.Generic;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.ReferenceData;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Realtime data service interface.
    /// </summary>
    public interface IRealtimeDataService : IService
    {
        #region Properties

        /// <summary>
        ///     Gets the feed information. List of <see cref="FeedInformation" />.
        /// </summary>
        IEnumerable<FeedInformation> Feeds { get; }

        #endregion

        #region Methods

        /// <summary>
        ///     Executed when the feed state has changed.
        /// </summary>
        /// <param name="feedStateChanged"> The feed state has changed callback. </param>
        /// <returns> The <see cref="IRealtimeDataService" />. </returns>
        IRealtimeDataService OnFeedStateChanged(Action<FeedInformation> feedStateChanged);

        /// <summary>
        ///     Set up a subscription to a list of RICs.
        /// </summary>
        /// <param name="ric"> The list of RICs. </param>
        /// <param name="additionalRics">Additional rics. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup SetupDataSubscription(string ric, params string[] additionalRics);

        /// <summary>
        ///     Set up a subscription to a list of RICs.
        /// </summary>
        /// <param name="rics"> The list of RICs. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup SetupDataSubscription(IEnumerable<string> rics);

        /// <summary>
        ///     Set up a subscription to a list of RIC.
        /// </summary>
        /// <param name="ric"> The ric. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup SetupDataSubscription(string ric);

        /// <summary>
        ///     Set up a subscription to a list of RICs.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup SetupDataSubscription();

        /// <summary>
        ///     Set up a request for a list of RICs.
        /// </summary>
        /// <param name="ric"> The list of RICs. </param>
        /// <param name="additionalRics">Additional rics. </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup SetupDataRequest(string ric, params string[] additionalRics);

        /// <summary>
        ///      Set up a request for a list of RICs.
        /// </summary>
        /// <param name="rics"> The list of RICs. </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup SetupDataRequest(IEnumerable<string> rics);

        /// <summary>
        ///     Set up a request.
        /// </summary>
        /// <param name="ric"> The ric. </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup SetupDataRequest(string ric);

        /// <summary>
        ///     Set up a request for a list of RIC.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup SetupDataRequest();

        /// <summary>
        ///     Requests data for a specific ric and field.
        /// </summary>
        /// <param name="ric"> The related chain Ric. </param>
        /// <param name="field"> The field. </param>
        /// <param name="onDataReceived"> Executed on data received.</param>
        /// <param name="onError">Executed when some request error occurs.</param>
        /// <returns> The <see cref="IRealtimeSingleDataRequest" />. </returns>

        IRealtimeSingleDataRequest Request(string ric, string field, Action<SingleFieldValue> onDataReceived, Action<SingleDataRequestError> onError = null);
        /// <summary>
        ///     Requests data for a specific ric and field.
        /// </summary>
        /// <param name="ric"> The related chain Ric. </param>
        /// <param name="field"> The field. </param>
        /// <param name="feed"> 
        ///     The data feed to use.
        /// </param>
        /// <param name="onDataReceived"> Executed on data received.</param>
        /// <param name="onError">Executed when some request error occurs.</param>
        /// <returns> The <see cref="IRealtimeSingleDataRequest" />. </returns>
        IRealtimeSingleDataRequest Request(string ric, string field, string feed, Action<SingleFieldValue> onDataReceived, Action<SingleDataRequestError> onError = null);

        /// <summary>
        ///     Subscribes to data updates for a specific ric and field.
        /// </summary>
        /// <param name="ric"> The related chain Ric. </param>
        /// <param name="field"> The field. </param>
        /// <param name="onDataUpdated"> Executed on data updates.</param>
        /// <param name="onError">Executed when some subscription error occurs.</param>
        /// <returns> The <see cref="IRealtimeSingleDataSubscription" />. </returns>
        IRealtimeSingleDataSubscription Subscribe(string ric, string field, Action<SingleFieldValue> onDataUpdated, Action<SingleDataSubscriptionError> onError = null);
        /// <summary>
        ///     Subscribes to data updates for a specific ric and field.
        /// </summary>
        /// <param name="ric"> The related chain Ric. </param>
        /// <param name="field"> The field. </param>
        /// <param name="feed"> 
        /// The data feed to use.
        /// </param>
        /// <param name="onDataUpdated"> Executed on data updates.</param>
        /// <param name="onError">Executed when some subscription error occurs.</param>

        /// <returns> The <see cref="IRealtimeSingleDataSubscription" />. </returns>
        IRealtimeSingleDataSubscription Subscribe(string ric, string field, string feed, Action<SingleFieldValue> onDataUpdated, Action<SingleDataSubscriptionError> onError = null);

        #endregion
    }
}
