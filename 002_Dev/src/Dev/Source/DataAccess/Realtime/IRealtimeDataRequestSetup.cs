using System;
using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///      Realtime data request setup interface.
    /// </summary>
    public interface IRealtimeDataRequestSetup
    {
        /// <summary>
        ///     Uses a list of RICs.
        /// </summary>
        /// <param name="rics"> The list of RIC symbols. </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup WithRics(IEnumerable<string> rics);
        /// <summary>
        ///     Uses a list of RICs.
        /// </summary>
        /// <param name="ric"> The ric. </param>
        /// <param name="additionalRics">Additional rics. </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup WithRics(string ric, params string[] additionalRics);
        /// <summary>
        ///     Uses a list of RICs.
        /// </summary>
        /// <param name="ric"> The ric. </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup WithRic(string ric);
        /// <summary>
        ///     Uses a list of fields, if Nothing is provided, the subscription will be done on all fields.
        /// </summary>
        /// <param name="fields">List of fields</param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup WithFields(IEnumerable<string> fields);
        /// <summary>
        ///     Uses a list of fields.
        /// </summary>
        /// <param name="field"> The field formatted as displayed in an un-named Terminal data screen, e.g. "BDATE_YYMMMDD" or "TRDPRC_1". </param>
        /// <param name="additionalFields">List of additional fields.</param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup WithFields(string field, params string[] additionalFields);
        /// <summary>
        ///     Uses a list of fields, , if Nothing is provided, the subscription will be done on all fields.
        /// </summary>
        /// <param name="field"> The field formatted as displayed in an un-named Terminal data screen, e.g. "BDATE_YYMMMDD" or "TRDPRC_1". </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup WithField(string field);
        /// <summary>
        ///     Uses all fields and sets the flag IsAllFields.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup WithAllFields();
        /// <summary>
        ///     Sets the data feed to use.
        /// </summary>
        /// <param name="feed">
        ///     From which  host the data should be sent. Exsisting feed types is described by <see cref="ReferenceData.FeedName" />.
        /// </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup WithFeed(string feed);
        /// <summary>
        ///     Sets the time and date mode.
        /// </summary>
        /// <param name="timeAndDateMode"> The time and date mode to use. </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup WithDateAndTimeMode(TimeAndDateMode timeAndDateMode);
        /// <summary>
        ///     Executed when data is received.
        /// </summary>
        /// <param name="dataReceivedCallback"> The data received callback. </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup OnDataReceived(Action<IRealtimeUpdateDictionary> dataReceivedCallback);
        /// <summary>
        ///     Executed when status is received.
        /// </summary>
        /// <param name="statusReceivedCallback"> The status received callback. </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup OnStatusReceived(Action<InstrumentStateUpdate> statusReceivedCallback);
        /// <summary>
        ///     Executed when a request error occurs.
        /// </summary>
        /// <param name="errorCallback"> The error callback. </param>
        /// <returns> The <see cref="IRealtimeDataRequestSetup" />. </returns>
        IRealtimeDataRequestSetup OnError(Action<RealtimeDataError> errorCallback);
        /// <summary>
        ///     Creates the request.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataRequest" />. </returns>
        IRealtimeDataRequest Create();

        /// <summary>
        ///     Creates and sends the request.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataRequest" />. </returns>
        IRealtimeDataRequest CreateAndSend();
    }
}
