/*
 * Keeps a realtime subscription that can be started, paused, resumed and reshaped after creation.
 * Start picks one of three base operations from IsRunning, RequestSent and the optional data
 * model, and Stop pauses only a running subscription. The Add and Remove members check their input
 * for nulls and hand the items to the matching base service method. Dispose unsubscribes before
 * base disposal, and every public method begins with a disposal check, directly or through the
 * overload it calls.
 */
using System;
using System.Globalization;
using System.Linq;
using Common.Logging;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;
using CyvaVio.Desktop.SDK.DataAccess.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl   
{   
    internal class DataSubscription : DataRequestBase, IRealtimeDataSubscriptionExtended
    {
        /// <summary>
        /// The data callback is passed to the callback manager twice, along with the rics, where
        /// the snapshot request passes null in those two places. dataModel defaults to null, which
        /// sends Start down the normal subscribe path.
        /// </summary>
        public DataSubscription(IRawRealtimeService realtimeService, ISubscriptionWatchdog watchdog,    
            System.Collections.Generic.IEnumerable<string> rics, System.Collections.Generic.IEnumerable<string> fields,    
            bool isAllFields, string feed, TimeAndDateMode timeAndDateMode, 
            Action<IRealtimeUpdateDictionary> dataReceivedCallback, Action<InstrumentStateUpdate> statusUpdatesCallback,    
            Action<RealtimeDataError> requestErrorCallback, string dataModel = null) 
            : base(realtimeService, watchdog, rics, fields, isAllFields, feed, timeAndDateMode,
                new ServiceCallbackManager(dataReceivedCallback, statusUpdatesCallback, dataReceivedCallback, rics), requestErrorCallback)
        {
            // Read only by Start, where an empty string is treated the same as null.
            this.DataModel = dataModel;
        }

        internal string DataModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Goes through the params overload with an empty array, so the single-item case gets the
        /// same null checks and disposal check.
        /// </summary>
        public IRealtimeDataSubscription AddField(string field)
        {
            return AddFields(field, new string[0]);
        }

        public IRealtimeDataSubscription AddFields(System.Collections.Generic.IEnumerable<string> fields)
        {
            ThrowIfDisposed();
            Ensure.ArgumentNotNull(fields, "fields");
            // Materialising the sequence once means the null check and the service call see the
            // same items, and a lazy sequence is not enumerated twice.
            var fieldsList = fields.ToList();
            Ensure.Is<ArgumentException>(fieldsList.All(f => f != null), 
                "fields contains one or more null values.");
            
            this.AddFieldsToService(fieldsList);
            return this;
        }

        public IRealtimeDataSubscription AddRic(string ric)
        {
            return this.AddRics(ric, new string[0]);
        }

        public IRealtimeDataSubscription AddRics(System.Collections.Generic.IEnumerable<string> rics)
        {
            ThrowIfDisposed();
            Ensure.ArgumentNotNull(rics, "rics");
            var ricsList = rics.ToList();
            Ensure.Is<ArgumentException>(ricsList.All(r => r != null), 
                "rics contains one or more null values.");

            this.AddRicsToService(ricsList);
            return this;
        }

        public IRealtimeDataSubscription RemoveField(string field)
        {
            return RemoveFields(field, new string[0]);
        }

        public IRealtimeDataSubscription RemoveFields(System.Collections.Generic.IEnumerable<string> fields)
        {
            ThrowIfDisposed();
            Ensure.ArgumentNotNull(fields, "fields");
            var fieldsList = fields.ToList();
            Ensure.Is<ArgumentException>(fieldsList.All(f => f != null), 
                "fields contains one or more null values.");

            // The removal is forwarded even if the fields were never part of the subscription;
            // what happens then is left to RemoveFieldsToService.
            this.RemoveFieldsToService(fieldsList);
            return this;
        }

        public IRealtimeDataSubscription RemoveRic(string ric)
        {
            return this.RemoveRics(ric, new string[0]);
        }

        public IRealtimeDataSubscription RemoveRics(System.Collections.Generic.IEnumerable<string> rics)
        {
            ThrowIfDisposed();
            Ensure.ArgumentNotNull(rics, "rics");
            var ricsList = rics.ToList();
            Ensure.Is<ArgumentException>(ricsList.All(r => r != null), 
                "rics contains one or more null values.");

            this.RemoveRicsToService(ricsList);
            return this;
        }

        public IRealtimeDataSubscription Start()
        {
            ThrowIfDisposed();

            // If the subscription is already running, nothing happens. Otherwise RequestSent true
            // gives Resume; else a null or empty DataModel gives Subscribe in Normal mode; else
            // SubscribeToGenericMessages with the model. For example, Start, Stop, Start with no
            // model subscribes the first time and, once RequestSent reports true, resumes the
            // second time.
            if (!IsRunning)
            {
                if (RequestSent)
                {
                    // As in the other branches, the task is not awaited, so Start returns this at
                    // once. Errors reach the logger through the Finally continuation on
                    // DataAccessTaskScheduler.
                    base.Resume().
                        Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while resuming data subscription."), ex),
                            DataAccessTaskScheduler.Instance);
                }
                else if (string.IsNullOrEmpty(this.DataModel))
                {
                    base.Subscribe(OpenMode.Normal)
                        .Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while starting data subscription."), ex),
                            DataAccessTaskScheduler.Instance);
                }
                else
                {
                    base.SubscribeToGenericMessages(this.DataModel)
                        .Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while starting generic message data subscription."), ex),
                            DataAccessTaskScheduler.Instance);
                }
            }

            return this;
        }

        public IRealtimeDataSubscription Stop()
        {
            ThrowIfDisposed();

            // Pausing is only attempted while running, so Stop on a stopped or never-started
            // subscription does nothing beyond the disposal check.
            if (IsRunning)
            {
                base.Pause()
                    .Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while pausing data subscription."), ex),
                        DataAccessTaskScheduler.Instance);
            }

            return this;
        }


        /// <summary>
        /// Adds the specified rics to the subscription.
        /// </summary> 
        public IRealtimeDataSubscription AddRics(string ric, params string[] additionalRics)
        {
            ThrowIfDisposed();
            Ensure.ArgumentNotNull(ric, "ric");
            // A null additionalRics array passes this check and is handed to
            // ParameterHelper.ToEnumerable as it is; only null entries inside it are rejected.
            Ensure.Is<ArgumentException>(additionalRics == null || additionalRics.All(r => r != null),
                "additionalRics contains one or more null values.");

            // These params overloads skip the ToList step and pass the combined sequence from
            // ParameterHelper straight to the service method.
            this.AddRicsToService(ParameterHelper.ToEnumerable(ric, additionalRics));
            return this;
        }

        /// <summary>
        /// Removes the specified fields from the subscription.
        /// </summary>
        public IRealtimeDataSubscription RemoveFields(string field, params string[] additionalFields)
        {
            ThrowIfDisposed();
            Ensure.ArgumentNotNull(field, "field");
            Ensure.Is<ArgumentException>(additionalFields == null || additionalFields.All(r => r != null),
                "additionalFields contains one or more null values.");

            this.RemoveFieldsToService(ParameterHelper.ToEnumerable(field, additionalFields));
            return this;
        }

        /// <summary>
        /// Removes the specified rics from the subscription.
        /// </summary>
        public IRealtimeDataSubscription RemoveRics(string ric, params string[] additionalRics)
        {
            ThrowIfDisposed();
            Ensure.ArgumentNotNull(ric, "ric");
            Ensure.Is<ArgumentException>(additionalRics == null || additionalRics.All(r => r != null),
                "additionalRics contains one or more null values.");

            this.RemoveRicsToService(ParameterHelper.ToEnumerable(ric, additionalRics));
            return this;
        }

        /// <summary>
        /// Adds the specified fields to the subscription.
        /// </summary>
        public IRealtimeDataSubscription AddFields(string field, params string[] additionalFields)
        {
            ThrowIfDisposed();
            Ensure.ArgumentNotNull(field, "field");
            Ensure.Is<ArgumentException>(additionalFields == null || additionalFields.All(r => r != null),
                "additionalFields contains one or more null values.");

            this.AddFieldsToService(ParameterHelper.ToEnumerable(field, additionalFields));
            return this;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Logger.Debug(CultureInfo.InvariantCulture, m => m("Dispose"));
                
                // Unsubscribe is called directly here rather than through a public method, so no
                // disposal check stands in front of it.
                this.Unsubscribe();                
            }
            base.Dispose(disposing);
        }
    }
}
