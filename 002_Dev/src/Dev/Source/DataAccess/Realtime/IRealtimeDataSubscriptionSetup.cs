using System;
using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Interface for realtime data subscription setup.
    /// </summary>
    public interface IRealtimeDataSubscriptionSetup
    {
        /// <summary>
        ///     Uses a list of RICS.
        /// </summary>
        /// <param name="rics"> List of RICs. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup WithRics(IEnumerable<string> rics);
        /// <summary>
        ///     Uses a list of RICS.
        /// </summary>
        /// <param name="ric"> RIC. </param>
        /// <param name="additionalRics">Additional RICs. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup WithRics(string ric, params string[] additionalRics);
        /// <summary>
        ///     Uses a list of RICS.
        /// </summary>
        /// <param name="ric"> RIC. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup WithRic(string ric);
        /// <summary>
        ///     Uses a list of fields. Default one is TRDPRC_1. It must be a realtime field.
        /// </summary>
        /// <param name="fields">The field formatted as displayed in an un-named Terminal data screen, e.g. "BDATE_YYMMMDD" or "TRDPRC_1". </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup WithFields(IEnumerable<string> fields);
        /// <summary>
        ///     Uses a list of fields. Eg: If not specified, it will be TRDPRC_1. It must be a realtime field.
        /// </summary>
        /// <param name="field"> The field. </param>
        /// <param name="additionalFields">Additional fields.</param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup WithFields(string field, params string[] additionalFields);
        /// <summary>
        ///     Uses a list of fields. Default one is TRDPRC_1. It must be a realtime field.
        /// </summary>
        /// <param name="field"> The field. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup WithField(string field);

        /// <summary>
        ///     Sets the flag IsAllFields that indicates a subscription to all fields.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup WithAllFields();
        /// <summary>
        ///     Sets the data feed to use.
        /// </summary>
        /// <param name="feed"> From which  host the data should be sent. Exsisting feed types is described by <see cref="ReferenceData.FeedName" />. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup WithFeed(string feed);
        /// <summary>
        ///     Sets the time and date mode. Eg. Default one is TODATE 0 GMT minus one minute timestamp. If TIMACT =1, DATACT must be 0. See <see cref="TimeAndDateMode" />.
        /// </summary>
        /// <param name="timeAndDateMode"> The time and date mode. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup WithDateAndTimeMode(TimeAndDateMode timeAndDateMode);
        /// <summary>
        ///     Executed when some data is updated.
        /// </summary>
        /// <param name="dataUpdatesCallback"> The data updates callback. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup OnDataUpdated(Action<IRealtimeUpdateDictionary> dataUpdatesCallback);

        /// <summary>
        ///     Executed when some status is updated.
        /// </summary>
        /// <param name="statusUpdatesCallback"> The status updates callback. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup OnStatusUpdated(Action<InstrumentStateUpdate> statusUpdatesCallback);

        /// <summary>
        ///     Executed when a subscription error occurs.
        /// </summary>
        /// <param name="errorCallback"> The error callback. </param>
        /// <returns> The <see cref="IRealtimeDataSubscriptionSetup" />. </returns>
        IRealtimeDataSubscriptionSetup OnError(Action<RealtimeDataError> errorCallback);

        /// <summary>
        ///     Creates the subscription.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription Create();

        /// <summary>
        ///     Creates and starts the subscription.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription CreateAndStart();
    }
}
