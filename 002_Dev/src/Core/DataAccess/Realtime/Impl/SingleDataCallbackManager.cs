/*
 * Turns raw realtime callbacks for one subscription into SingleFieldValue objects and passes them
 * to the supplied callback. Images and updates become values only when they carry exactly one
 * record. Status callbacks store the latest instrument state, which is attached to every later
 * value. When that state is neither Ok nor Delayed, a status callback sends a null-typed value.
 * Stop and Start toggle a flag that suppresses delivery, but state changes are still recorded
 * while stopped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Common.Logging;
using System.Diagnostics.CodeAnalysis;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Eikon.Ipc.Stubs;
using IRawGenericMessageSubscriptionCallback = CyvaVio.Eikon.Ipc.Stubs.IRawGenericMessageSubscriptionCallback;
using IRawRealtimeSubscriptionCallback = CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeSubscriptionCallback;
using RawFieldType = CyvaVio.Eikon.Ipc.FieldType;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    internal class SingleDataCallbackManager : IServiceCallbackManager, IRawRealtimeSubscriptionCallback, IRawGenericMessageSubscriptionCallback
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Receives each value built by SendData and SendEmptyData; the constructor defaults it to
        /// null.
        /// </summary>
        private readonly Action<SingleFieldValue> dataUpdatedCallback;
        /// <summary>
        /// Holds the latest state converted from OnStatus and is stamped on every value sent; it
        /// starts as None until a status arrives.
        /// </summary>
        private InstrumentState instrumentState;
        /// <summary>
        /// While true, no values are delivered, but OnStatus still updates instrumentState.
        /// </summary>
        private bool stopped;

        public SingleDataCallbackManager(Action<SingleFieldValue> dataUpdatedCallback = null)
        {
            this.dataUpdatedCallback = dataUpdatedCallback;

            instrumentState = InstrumentState.None;
        }

        public void OnImage(int subscriptionId, RawRealtimeRecord[] records)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnImage for subId:{0}", subscriptionId));

            SendData(records);
        }

        public void OnUpdate(int subscriptionId, RawRealtimeRecord[] records)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnUpdate for subId:{0}", subscriptionId));

            SendData(records);
        }

        public void OnStatus(int subscriptionId, string item, int status)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnStatus for subId:{0} - Item:{1} - Status:{2}", subscriptionId, item, status));

            // The state is stored before the stopped check, so after Start the next image or
            // update carries any status received while stopped.
            instrumentState = RealtimeDataHelpers.ConvertItemStatusToInstrumentState(status);

            if (stopped) return;

            // Only Ok and Delayed count as usable; any other converted state sends a value of type
            // Pixl_ValNull so the consumer learns the value is no longer valid.
            if (instrumentState != InstrumentState.Ok && instrumentState != InstrumentState.Delayed)
            {
                SendEmptyData();
            }
        }

        public void OnStatus(int subscriptionId, RawRealtimeStatus itemStatus)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnStatus for subId:{0} - Item:{1} - Status:{2}", subscriptionId, itemStatus.Item, itemStatus.StatusText));

            instrumentState = RealtimeDataHelpers.ConvertItemStatusToInstrumentState(itemStatus.StatusCode);

            if (stopped) return;

            if (instrumentState != InstrumentState.Ok && instrumentState != InstrumentState.Delayed)
            {
                SendEmptyData();
            }
        }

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

        private void SendEmptyData()
        {
            if (!stopped)
            {
                // Only Type is set on this record, so the resulting value's Ric and Field come
                // from default record fields.
                var singleFieldValue = new SingleFieldValue(new RawRealtimeRecord { Type = RawFieldType.Pixl_ValNull }, instrumentState);
                dataUpdatedCallback(singleFieldValue);
            }
        }

        private void SendData(IEnumerable<RawRealtimeRecord> records)
        {
            // Null or empty record arrays are ignored without logging.
            if (!stopped && records != null && records.Any())
            {
                // The manager serves a single ric and field, so a batch of, say, 2 records is
                // logged as an error and dropped entirely instead of sending the first one.
                if (records.Count() != 1)
                {
                    Logger.Error(CultureInfo.InvariantCulture, m => m("RawRealtimeRecord contains more records than expected: {0}", records.Count()));
                    return;
                }

                var singleFieldValue = new SingleFieldValue(records.First(), instrumentState);
                dataUpdatedCallback(singleFieldValue);
            }
        }

        public void OnGenericMessage(int subscriptionId, string messageName, string message)
        {
            throw new NotImplementedException();
        }

        public void OnGenericMessageError(int subscriptionId, int errorCode, string errorMessage)
        {
            throw new NotImplementedException();
        }
    }
}
