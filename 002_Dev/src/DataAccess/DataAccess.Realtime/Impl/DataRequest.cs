/*
 * Runs a one-off snapshot request: Send opens the base subscription in Snapshot mode and returns
 * at once, and Cancel unsubscribes. Dispose cancels before handing over to the base disposal.
 */
using System;
using System.Globalization;
using Common.Logging;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    internal class DataRequest : DataRequestBase, IRealtimeDataRequest
    {
        /// <summary>
        /// Unlike the subscription type, this passes null as the callback manager's last two
        /// arguments, so it hands over only the data and status callbacks.
        /// </summary>
        public DataRequest(IRawRealtimeService realtimeService, ISubscriptionWatchdog watchdog, 
            System.Collections.Generic.IEnumerable<string> rics, System.Collections.Generic.IEnumerable<string> fields, 
            bool isAllFields, string feed, TimeAndDateMode timeAndDateMode,
            Action<IRealtimeUpdateDictionary> dataReceivedCallback, Action<InstrumentStateUpdate> statusUpdatesCallback,
            Action<RealtimeDataError> requestErrorCallback)
            : base(realtimeService, watchdog, rics, fields, isAllFields, feed, timeAndDateMode, new ServiceCallbackManager(dataReceivedCallback, statusUpdatesCallback, null, null), requestErrorCallback)
        {
        }

        /// <summary>
        /// Cancels the current data request.
        /// </summary>
        public bool Cancel()
        {
            ThrowIfDisposed();
            
            // A request that has no SubscriptionId yet is logged as subId 0.
            Logger.Debug(CultureInfo.InvariantCulture, m => m("Cancel called for subId:{0}", this.SubscriptionId ?? 0));

            return this.Unsubscribe();
        }
        
        /// <summary>
        /// Sends the current data request.
        /// </summary>
        public IRealtimeDataRequest Send()
        {
            ThrowIfDisposed();

            // The subscribe task is not awaited, so Send returns without waiting for the request.
            // Its outcome goes to the Finally extension on DataAccessTaskScheduler, whose callback
            // logs the exception it receives.
            base.Subscribe(OpenMode.Snapshot)
                .Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while sending data request."), ex),
                    DataAccessTaskScheduler.Instance);

            return this;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Logger.Debug(CultureInfo.InvariantCulture, m => m("Dispose"));
                
                Cancel();
            }
            base.Dispose(disposing);
        }
    }
}
