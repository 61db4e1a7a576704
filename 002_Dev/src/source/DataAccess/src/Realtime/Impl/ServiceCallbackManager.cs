/*
 * Receives raw realtime callbacks for a subscription (images, updates, status changes and generic
 * messages) and turns them into public update dictionaries for optional caller-supplied callbacks.
 * Status callbacks write each item's latest state into a dictionary that the data path reads, so
 * every data batch carries the last state seen for each item. A stopped flag, set by Stop and
 * cleared by Start, blocks dispatch to callers, but status is still recorded while stopped. Any
 * callback left null means that kind of event is silently dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Eikon.Ipc.Stubs;
using IRawRealtimeSubscriptionCallback = CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeSubscriptionCallback;
using Common.Logging;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    class ServiceCallbackManager : IServiceCallbackManager
    {

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        private readonly Action<IRealtimeUpdateDictionary> dataReceivedCallback;
        private readonly Action<IRealtimeUpdateDictionary> dataUpdatedCallback;
        /// <summary>
        /// Latest state per item, keyed by the item string from status callbacks; items with no
        /// status yet are reported as InstrumentState.None.
        /// </summary>
        private readonly IDictionary<String, InstrumentState> instrumentStates;
        private readonly Action<InstrumentStateUpdate> statusUpdatesCallback;
        private readonly IEnumerable<string> rics;
        /// <summary>
        /// Starts false, so callbacks are dispatched from construction without calling Start.
        /// </summary>
        private bool stopped;

        public ServiceCallbackManager(Action<IRealtimeUpdateDictionary> dataReceivedCallback = null,
                                      Action<InstrumentStateUpdate> statusUpdatesCallback = null,
                                      Action<IRealtimeUpdateDictionary> dataUpdatedCallback = null, IEnumerable<String> rics = null)
        {
            this.dataReceivedCallback = dataReceivedCallback;
            this.dataUpdatedCallback = dataUpdatedCallback;
            this.statusUpdatesCallback = statusUpdatesCallback;
            this.rics = rics;
            instrumentStates = new Dictionary<string, InstrumentState>();
        }


        #region IRawRealtimeSubscriptionCallback Members

        public void OnImage(int subscriptionId, RawRealtimeRecord[] records)
        {
            
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnImage for subId:{0} - {1} records", subscriptionId,
                                                              records.Count()));
            // Images go to the data-received callback with isImage true, while OnUpdate routes to
            // the data-updated callback with false, so a single SendData serves both.
            SendData(records, dataReceivedCallback, true);
        }

        public void OnUpdate(int subscriptionId, RawRealtimeRecord[] records)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnUpdate for subId:{0} - {1} records", subscriptionId,
                                                              records.Count()));
            SendData(records, dataUpdatedCallback, false);
        }

        public void OnStatus(int subscriptionId, String item, int status)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnStatus for subId:{0} - Item:{1} - Status:{2}", subscriptionId, item, status));
            var instrumentState = RealtimeDataHelpers.ConvertItemStatusToInstrumentState(status);
            // The state is stored before the stopped check so that, after Start, data batches
            // still reflect statuses that arrived while stopped.
            instrumentStates[item] = instrumentState;
            if (stopped)
                return;
            if (statusUpdatesCallback != null)
                statusUpdatesCallback.Invoke(new InstrumentStateUpdate(item, instrumentState));
        }

        public void OnStatus(int subscriptionId, RawRealtimeStatus itemStatus)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnStatus for subId:{0} - Item:{1} - Status:{2}", subscriptionId, itemStatus.Item, itemStatus.StatusText));
            var instrumentState = RealtimeDataHelpers.ConvertItemStatusToInstrumentState(itemStatus.StatusCode);
            instrumentStates[itemStatus.Item] = instrumentState;
            if (stopped)
                return;
            if (statusUpdatesCallback != null)
                statusUpdatesCallback.Invoke(new InstrumentStateUpdate(itemStatus.Item, instrumentState));
        }

        /// <summary>
        /// Only gates dispatch: nothing is unsubscribed, and status continues to be tracked.
        /// </summary>
        public void Stop()
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("Stopped")); 
            stopped = true;
        }

        public void Start()
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("Start"));
            stopped = false;
        }

        /// <summary>
        /// Returns without invoking the callback when stopped, when the callback is null, or when
        /// records are null or empty, so callers never receive an empty dictionary. Example:
        /// records (A,BID), (A,ASK), (B,BID) become two entries, A with two fields and B with one,
        /// each tagged with its stored state.
        /// </summary>
        private void SendData(IEnumerable<RawRealtimeRecord> records,
                              Action<IRealtimeUpdateDictionary> action, bool isImage)
        {
            if (stopped)
                return;

            if (action == null)
                return;
            if (records == null || !records.Any())
                return;

            // Convert to public data structure
            var dict = new Dictionary<string, IDictionary<String, FieldUpdate>>();
            foreach (RawRealtimeRecord record in records)
            {
                var fieldUpdate = new FieldUpdate(
                    new FieldDescriptor(record.FieldId, record.FieldName, record.Type.FieldTypeConversion()),
                    new FieldValue(record));

                IDictionary<String, FieldUpdate> fieldUpdates;
                if (!dict.TryGetValue(record.Item, out fieldUpdates))
                {
                    fieldUpdates = new Dictionary<String, FieldUpdate>();
                    dict[record.Item] = fieldUpdates;
                }
                // Within one batch, a later record for the same item and field name overwrites the
                // earlier one.
                fieldUpdates[record.FieldName] = fieldUpdate;
            }

            // Send to client
            var updateDictionary = new Dictionary<string, IInstrumentUpdates>();
            foreach (String ric in dict.Keys)
            {
                InstrumentState instrumentState;
                if (!instrumentStates.TryGetValue(ric, out instrumentState))
                    instrumentState = InstrumentState.None;
                var updates = new InstrumentUpdates(ric, instrumentState, dict[ric]);

                // Add cannot hit a duplicate key here because the keys come from the distinct keys
                // of dict.
                updateDictionary.Add(ric, updates);
            }
            action(new DataUpdateDictionary(updateDictionary, isImage));
        }

        /// <summary>
        /// Wraps the message as a single alpha field named after messageName, on the first
        /// subscribed ric, or on an empty item when no rics were given, and delivers it through the
        /// data-updated callback as a non-image update. Only the first 20 characters of the message
        /// are logged.
        /// </summary>
        public void OnGenericMessage(int subscriptionId, String messageName, String message)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnGenericMessage for subId:{0}. Message Name {1}. Beginning of message: {2}...",
                subscriptionId, messageName, message.Substring(0, Math.Min(20, message.Length))));
            if (stopped)
                return;

            // FieldId 0 and the alpha type mark a synthetic record; its text travels in
            // ValueAlpha.
            var record = new RawRealtimeRecord
            {
                FieldId = 0,
                FieldName = messageName,
                Item = rics != null ? rics.First() : "",
                Type = CyvaVio.Eikon.Ipc.FieldType.Pixl_ValAlpha,
                ValueAlpha = message
            };
            var fieldUpdate = new FieldUpdate(
                    new FieldDescriptor(record.FieldId, record.FieldName, FieldType.Alpha),
                    new FieldValue(record));

            var dict = new Dictionary<string, IDictionary<String, FieldUpdate>>();

            IDictionary<String, FieldUpdate> fieldUpdates = new Dictionary<String, FieldUpdate>();
            dict[record.Item] = fieldUpdates;
            fieldUpdates[record.FieldName] = fieldUpdate;

            var updateDictionary = new Dictionary<string, IInstrumentUpdates>();
            // The dictionary always holds exactly one item here; the loop mirrors SendData so the
            // item's tracked state is attached in the same way.
            foreach (String ric in dict.Keys)
            {
                InstrumentState instrumentState;
                if (!instrumentStates.TryGetValue(ric, out instrumentState))
                    instrumentState = InstrumentState.None;
                var updates = new InstrumentUpdates(ric, instrumentState, dict[ric]);

                updateDictionary.Add(ric, updates);
            }
            if (dataUpdatedCallback != null)
                dataUpdatedCallback.Invoke(new DataUpdateDictionary(updateDictionary, false));
        }

        /// <summary>
        /// Generic message errors are discarded: there is no callback or logging.
        /// </summary>
        public void OnGenericMessageError(int subscriptionId, int errorCode, String errorMessage)
        {
        }

        #endregion
    }
}
