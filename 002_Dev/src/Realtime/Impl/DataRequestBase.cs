/*
 * Base class for a realtime data request that keeps two pairs of sets: the rics and fields the
 * caller wants, and the rics and fields the service is believed to hold. Subscribe and
 * SubscribeToGenericMessages copy the requested sets into the active ones and send the request.
 * When the subscription id arrives, the completion handler unsubscribes if Unsubscribe ran while
 * waiting, pauses if Pause ran while waiting, or otherwise flushes pending changes and registers
 * with the watchdog. The add and remove methods update the requested sets at once, but they only
 * call the service when an id exists and the request is running. Otherwise the difference is sent
 * later by FlushCommands, either on subscribe completion or on Resume. Generic messages are queued
 * the same way, and service errors reach the optional error callback through SendError.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Eikon.Ipc.Stubs;
using IRawRealtimeService = CyvaVio.Eikon.Ipc.IRawRealtimeService;
using CyvaVio.Udap.Ipc.Managed.Common;
using OpenMode = CyvaVio.Eikon.Ipc.OpenMode;
using RawTimeAndDateMode = CyvaVio.Eikon.Ipc.TimeAndDateMode;
using TaskExtensions = CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;
using TimeAndDateMode = CyvaVio.Desktop.SDK.DataAccess.Realtime.TimeAndDateMode;

#endregion

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    internal abstract class DataRequestBase : IDisposable
    {
        protected static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Fields the service is assumed to have. FlushCommands compares this set with
        /// requestedFields to find what still has to be added or removed.
        /// </summary>
        private readonly ISet<string> activeFields;
        private readonly ISet<string> activeRics;
        private readonly string feed;
        private readonly bool isAllFields;
        /// <summary>
        /// Generic messages (name, content) queued while there is no subscription id or the request
        /// is paused. FlushCommands drains the queue and Unsubscribe discards it.
        /// </summary>
        private readonly IList<Tuple<string, string>> listMessagesToSend;
        private Action<RealtimeDataError> requestErrorCallback;
        private readonly ISet<string> requestedFields;
        private readonly ISet<string> requestedRics;
        private readonly IServiceCallbackManager serviceCallbackManager;
        private readonly TimeAndDateMode timeAndDateMode;
        private readonly ISubscriptionWatchdog watchdog;
        protected readonly IRawRealtimeService realtimeService;
        /// <summary>
        /// Set by Unsubscribe and never reset here. The subscribe completion handler reads it, so
        /// an Unsubscribe called before the id was known still takes effect once the id arrives.
        /// </summary>
        private bool cancelled;
        private bool disposed;
        /// <summary>
        /// Records whether this request was registered with the watchdog, so Unsubscribe removes
        /// the reference only when one was added, and only once.
        /// </summary>
        private bool watchdogged;

        protected DataRequestBase(IRawRealtimeService realtimeService, ISubscriptionWatchdog watchdog, IEnumerable<string> rics,
                                  IEnumerable<string> fields, bool isAllFields, string feed, TimeAndDateMode timeAndDateMode,
                                  IServiceCallbackManager serviceCallbackManager, Action<RealtimeDataError> requestErrorCallback)
        {
            // Null arguments become empty lists, so the later code never enumerates null. The
            // check below still tests the original fields argument for null.
            var fieldList = (fields ?? Enumerable.Empty<string>()).ToList();
            var ricList = (rics ?? Enumerable.Empty<string>()).ToList();
            if (!isAllFields)
            {
                // Without all fields, at least one non-null field is required. For example, fields
                // = null with isAllFields = false throws here.
                Ensure.Is<InvalidOperationException>(fields != null && fieldList.Any(), "No field defined whereas all fields are not set.");
                Ensure.Is<InvalidOperationException>(fieldList.All(f => f != null), "fields contains one or more null value.");
            }

            IsRunning = false;
            this.realtimeService = realtimeService;
            this.watchdog = watchdog;
            // A null feed is stored as empty. The request builders then send "Q" in its place.
            this.feed = feed ?? string.Empty;
            activeFields = new HashSet<string>();
            activeRics = new HashSet<string>();
            requestedFields = new HashSet<string>(fieldList);
            requestedRics = new HashSet<string>(ricList);
            // An explicit field list overrides the all-fields flag: fields ["BID"] with
            // isAllFields true stores false. The stored flag is true only when it was passed as
            // true and no fields were given.
            this.isAllFields = requestedFields.Any() ? false : isAllFields;
            this.timeAndDateMode = timeAndDateMode;
            this.serviceCallbackManager = serviceCallbackManager;
            this.requestErrorCallback = requestErrorCallback;
            listMessagesToSend = new List<Tuple<string, string>>();
        }

        public string Feed
        {
            get { return feed; }
        }

        public IEnumerable<string> Fields
        {
            get { return requestedFields; }
        }

        public bool IsAllFields
        {
            get { return isAllFields; }
        }

        public bool IsRunning { get; private set; }

        public IEnumerable<string> Rics
        {
            get { return requestedRics; }
        }

        public TimeAndDateMode TimeAndDateMode
        {
            get { return timeAndDateMode; }
        }

        protected bool RequestSent { get; private set; }

        /// <summary>
        /// Null until the service's Subscribe or SubscribeGenericMessage completes. It is set back
        /// to null when Unsubscribe succeeds.
        /// </summary>
        protected int? SubscriptionId { get; private set; }

        public void Dispose()
        {
            // The flag makes repeated Dispose calls run Dispose(true) only once.
            if (!disposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                disposed = true;
            }
        }

        /// <summary>
        /// Send a generic message on the subscription.
        /// </summary>
        /// <param name="messageName"> Name of the generic message </param>
        /// <param name="content"> Content of the generic message </param>
        public void SendGenericMessage(string messageName, string content)
        {
            // RequestSent is set only by the two subscribe methods and never cleared here, so
            // after a pause this check passes and the message is queued instead.
            if (!RequestSent)
            {
                throw new InvalidOperationException("Cannot add generic message to a subscription that has not been started.");
            }

            // It is possible that the async Subscribe() call has not returned and SubscriptionId is not available yet.
            // In this case, we cache the requested dynamic generic message to send and will send it later in FlushCommands().
            if (SubscriptionId == null || !IsRunning)
            {
                // Messages queued while paused are sent by the FlushCommands that runs after a
                // successful Resume.
                listMessagesToSend.Add(new Tuple<string, string>(messageName, content));
                Logger.Trace(CultureInfo.InvariantCulture, m => m("SubscriptionId not available yet, deferring send generic message."));
                return;
            }

            // Failures are reported through SendError as SendGenericMessageFailed.
            realtimeService
                .SendGenericMessage(SubscriptionId.Value, messageName, content)
                .HandleResult(
                    "SendGenericMessage",
                    SubscriptionId,
                    Logger,
                    error => SendError(error.Message, error.Type),
                    RealtimeErrorType.SendGenericMessageFailed);
        }

        /// <summary>
        ///     Sets the callback that receives the errors of the request.
        /// </summary>
        /// <param name="onError">The error callback; may be null.</param>
        /// <returns>This request.</returns>
        protected DataRequestBase OnError(Action<RealtimeDataError> onError)
        {
            // Replaces the callback given to the constructor. Passing null makes SendError drop
            // later errors.
            requestErrorCallback = onError;
            return this;
        }

        internal void SendError(string message, RealtimeErrorType realtimeErrorType)
        {
            // With no callback set, the error is dropped at this point.
            if (requestErrorCallback != null)
            {
                requestErrorCallback(new RealtimeDataError(realtimeErrorType, message));
            }
        }

        /// <summary>
        /// Subscribe to realtime data service
        /// </summary>
        /// <returns></returns>
        internal Task Subscribe(OpenMode openMode)
        {
            // With no rics, a completed task is returned and IsRunning and RequestSent stay false.
            // Later add or remove calls and SendGenericMessage therefore throw
            // InvalidOperationException.
            if (requestedRics == null || !requestedRics.Any())
            {
                var tsc = new TaskCompletionSource<int>();
                tsc.TrySetResult(0);
                return tsc.Task; // no rics specified, do not try to subscribe
            }

            // These are set before the asynchronous call, so a Pause or Unsubscribe made while
            // waiting is seen by the completion handler. For example, if Pause runs first,
            // IsRunning is false when the id arrives, and Pause is called again with the id.
            IsRunning = true;
            RequestSent = true;

            //because everything is sent to service, we need to assume here that everything is properly received
            //and have active as same as requested, taking into account the fact that service will prevent
            //duplicates that could exist in requested
            foreach (var ric in requestedRics)
            {
                activeRics.Add(ric);
            }

            foreach (var field in requestedFields)
            {
                activeFields.Add(field);
            }

            // ToRawTimeAndDateMode can throw here, before anything is sent, if the mode is not one
            // of the four mapped values.
            var request = BuildRawRealtimeRequest(openMode);
            Logger.Trace(CultureInfo.InvariantCulture, m => m("Subscribe called with mode: {0}", openMode));
            return realtimeService.Subscribe(request, serviceCallbackManager)
                .HandleResult(
                    "Subscribe",
                    Logger,
                    error => SendError(error.Message, error.Type),
                    RealtimeErrorType.SubscribeFailed,
                    subId =>
                    {
                        // The id is stored before branching, so Unsubscribe, Pause and
                        // FlushCommands can all address the service subscription.
                        SubscriptionId = subId;
                        if (cancelled)
                        {
                            Unsubscribe();
                        }
                        else if (!IsRunning)
                        {
                            Pause();
                        }
                        else
                        {
                            // Only flush commands if not cancelled
                            FlushCommands();

                            // Only Normal mode registers with the watchdog. In other modes
                            // watchdogged stays false, and Unsubscribe skips the watchdog removal.
                            if (openMode == OpenMode.Normal)
                            {
                                watchdog.AddRealtimeReference(subId, this, realtimeService);
                                watchdogged = true;
                            }
                        }
                    });
        }

        /// <summary>
        /// Follows the same state steps as Subscribe, but sends a generic-message request for a
        /// single ric under the given data model, and always registers with the watchdog on
        /// success.
        /// </summary>
        internal Task SubscribeToGenericMessages(string dataModel)
        {
            if (requestedRics == null || !requestedRics.Any())
            {
                var tsc = new TaskCompletionSource<int>();
                tsc.TrySetResult(0);
                return tsc.Task; // no rics specified, do not try to subscribe
            }

            IsRunning = true;
            RequestSent = true;

            //because everything is sent to service, we need to assume here that everything is properly received
            //and have active as same as requested, taking into account the fact that service will prevent
            //duplicates that could exist in requested
            foreach (var ric in requestedRics)
            {
                activeRics.Add(ric);
            }

            foreach (var field in requestedFields)
            {
                activeFields.Add(field);
            }

            var request = BuildRawGenericMessageRequest(dataModel);
            // First() cannot fail because the empty case returned above. With several rics, which
            // one is used depends on HashSet enumeration order.
            Logger.Trace(CultureInfo.InvariantCulture, m => m("Subscribe Generic Message called with RIC: {0}", requestedRics.First()));
            return realtimeService.SubscribeGenericMessage(request, serviceCallbackManager)
                .HandleResult(
                    "Subscribe",
                    Logger,
                    error => SendError(error.Message, error.Type),
                    RealtimeErrorType.SubscribeFailed,
                    subId =>
                    {
                        SubscriptionId = subId;
                        if (cancelled)
                        {
                            Unsubscribe();
                        }
                        else if (!IsRunning)
                        {
                            Pause();
                        }
                        else
                        {
                            // Only flush commands if not cancelled
                            FlushCommands();
                            watchdog.AddRealtimeReference(subId, this, realtimeService);
                            watchdogged = true;
                        }
                    });
        }

        /// <summary>
        /// Sends the difference between the requested and active sets. For example, requested
        /// {A,B,C} and active {A,B,D} lead to AddRicsToService([C]) and RemoveRicsToService([D]).
        /// The Except results are lazy, so each is evaluated inside the call that receives it,
        /// after the earlier calls have already updated the sets. When all fields are requested,
        /// both field sets are empty, so the field calls return before their all-fields check.
        /// Callers only invoke this with an id set and IsRunning true, so the add and remove calls
        /// reach the service instead of deferring.
        /// </summary>
        private void FlushCommands() // when an stream is converted from snapshot this sends the item & fields to service
        {
            var ricsToAdd = requestedRics.Except(activeRics); //rics/fields that were not sent
            //rics to remove is
            //1) rics that service has but no user has added.(user might start with service requested rics so these are readily available to send)
            //2) rics that were added as well as removed by the user before after converting this to stream(no need to send)
            var ricsToRemove = activeRics.Except(requestedRics);

            var fieldsToAdd = requestedFields.Except(activeFields);
            var fieldsToRemove = activeFields.Except(requestedFields);

            AddRicsToService(ricsToAdd);
            RemoveRicsToService(ricsToRemove);

            AddFieldsToService(fieldsToAdd);
            RemoveFieldsToService(fieldsToRemove);

            //SubscriptionId is now available so we can send the cached dynamic messages that we requested before
            foreach (var t in listMessagesToSend)
            {
                SendGenericMessage(t.Item1, t.Item2);
            }

            // Clear the cache list of generic message requested
            listMessagesToSend.Clear();
        }

        /// <summary>
        /// Maps each SDK mode to the IPC mode of the same name. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static RawTimeAndDateMode ToRawTimeAndDateMode(TimeAndDateMode mode)
        {
            switch (mode)
            {
                case TimeAndDateMode.GMT:
                    return RawTimeAndDateMode.GMT;
                case TimeAndDateMode.UserLocalDate:
                    return RawTimeAndDateMode.UserLocalDate;
                case TimeAndDateMode.UserLocalTime:
                    return RawTimeAndDateMode.UserLocalTime;
                case TimeAndDateMode.UserLocalTimeAndDate:
                    return RawTimeAndDateMode.UserLocalTimeAndDate;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        /// <summary>
        /// Stop fetching for realtime update
        /// </summary>
        internal bool Unsubscribe()
        {
            // Set even when there is no id yet, so the subscribe completion handler calls
            // Unsubscribe again once the id arrives.
            cancelled = true;
            if (SubscriptionId != null)
            {
                Logger.Trace(CultureInfo.InvariantCulture, m => m("Unsubscribe called for subId:{0}", SubscriptionId.Value));
                // Callbacks are stopped before the service unsubscribe is issued.
                serviceCallbackManager.Stop();
                // The id is copied because the success callback below sets SubscriptionId to null.
                // The copy keeps the id available for the watchdog removal even if that callback
                // has already run.
                int subId = SubscriptionId.Value;
                realtimeService.Unsubscribe(SubscriptionId.Value)
                    .HandleResult(
                        "Unsubscribe",
                        SubscriptionId,
                        Logger,
                        error => SendError(error.Message, error.Type),
                        RealtimeErrorType.StopFailed,
                        () => SubscriptionId = null);

                if (watchdogged)
                {
                    watchdog.RemoveRealtimeReference(subId, realtimeService);
                    watchdogged = false;
                }

                // Queued generic messages are discarded rather than sent.
                listMessagesToSend.Clear();
                return true;
            }

            // False means no id was known. The cancellation is applied later by the subscribe
            // completion handler.
            return false;
        }

        protected void AddFieldsToService(IEnumerable<string> fields)
        {
            if (!RequestSent)
            {
                throw new InvalidOperationException("Cannot add fields to a subscription that has not been started.");
            }

            // Null or empty input returns before the all-fields check, so an empty call is allowed
            // even when all fields are requested.
            var list = (fields ?? Enumerable.Empty<string>()).ToList();
            if (fields == null || !list.Any())
            {
                return;
            }

            Ensure.Is<InvalidOperationException>(!IsAllFields, "Can't add fields when all fields are requested.");

            foreach (var field in list)
            {
                // The requested set is updated even when the service call is deferred, so a later
                // FlushCommands picks up the change.
                requestedFields.Add(field);
            }

            if (SubscriptionId == null || !IsRunning)
            {
                Logger.Trace(CultureInfo.InvariantCulture, m => m("SubscriptionId not available yet, deferring add fields operation."));
                return;
            }

            // The filter works through the side effect of HashSet.Add, and ToArray runs it exactly
            // once. For example, list [X,Y] with active {Y} sends [X] and leaves active {X,Y}.
            // With list [X,X], X is sent once.
            var fieldsToAdd = list.Where(f => activeFields.Add(f)).ToArray();
            if (fieldsToAdd.Any())
            {
                Logger.Trace(CultureInfo.InvariantCulture, m => m("Adding {0} fields to the subscription", fieldsToAdd.Count()));
                realtimeService.AddFieldNames(SubscriptionId.Value, fieldsToAdd)
                    .HandleResult("Add fields", SubscriptionId, Logger, error => SendError(error.Message, error.Type), RealtimeErrorType.AddFieldsFailed);
            }
        }

        protected void RemoveFieldsToService(IEnumerable<string> fields)
        {
            if (!RequestSent)
            {
                throw new InvalidOperationException("Cannot remove fields from a subscription that has not been started.");
            }

            var list = (fields ?? Enumerable.Empty<string>()).ToList();
            if (fields == null || !list.Any())
            {
                return;
            }

            Ensure.Is<InvalidOperationException>(!IsAllFields, "Can't remove fields when all fields are requested.");

            foreach (var field in list)
            {
                // When the service call is deferred, removing from the requested set alone is
                // enough, because FlushCommands later sends any active field that is no longer
                // requested.
                requestedFields.Remove(field);
            }

            if (SubscriptionId == null || !IsRunning)
            {
                Logger.Trace(CultureInfo.InvariantCulture, m => m("SubscriptionId not available yet, deferring remove fields operation."));
                return;
            }

            // HashSet.Remove returns true only for fields currently active, so fields that are
            // unknown or repeated are not sent for removal.
            var fieldsToRemove = list.Where(f => activeFields.Remove(f)).ToArray();
            Logger.Trace(CultureInfo.InvariantCulture, m => m("Removing {0} fields from subscription", fieldsToRemove.Count()));
            if (fieldsToRemove.Any())
            {
                realtimeService.RemoveFieldNames(SubscriptionId.Value, fieldsToRemove)
                    .HandleResult("Remove fields", SubscriptionId, Logger, error => SendError(error.Message, error.Type), RealtimeErrorType.RemoveFieldsFailed);
            }
        }

        protected void AddRicsToService(IEnumerable<string> rics)
        {
            if (!RequestSent)
            {
                throw new InvalidOperationException("Cannot add rics to a subscription that has not been started.");
            }

            var list = (rics ?? Enumerable.Empty<string>()).ToList();
            if (rics == null || !list.Any())
            {
                return;
            }

            foreach (var ric in list)
            {
                // The requested set is updated first, so the change survives the deferred path
                // below.
                requestedRics.Add(ric);
            }

            if (SubscriptionId == null || !IsRunning)
            {
                Logger.Trace(CultureInfo.InvariantCulture, m => m("SubscriptionId not available yet, deferring add rics operation."));
                return;
            }

            // Only rics newly added to the active set are sent. Those already active, or repeated
            // in the list, are filtered out.
            var ricsToAdd = list.Where(ric => activeRics.Add(ric)).ToArray();
            Logger.Trace(CultureInfo.InvariantCulture, m => m("Adding {0} rics to the subscription", ricsToAdd.Count()));
            if (ricsToAdd.Any())
            {
                realtimeService.AddItems(SubscriptionId.Value, ricsToAdd)
                    .HandleResult("Add rics", SubscriptionId, Logger, error => SendError(error.Message, error.Type), RealtimeErrorType.AddRicsFailed);
            }
        }

        protected void RemoveRicsToService(IEnumerable<string> rics)
        {
            if (!RequestSent)
            {
                throw new InvalidOperationException("Cannot remove rics from a subscription that has not been sent.");
            }

            var list = (rics ?? Enumerable.Empty<string>()).ToList();
            if (rics == null || !list.Any())
            {
                return;
            }

            foreach (var ric in list)
            {
                // The removal is kept in the requested set so FlushCommands can send it later if
                // the service call is deferred now.
                requestedRics.Remove(ric);
            }

            if (SubscriptionId == null || !IsRunning)
            {
                Logger.Trace(CultureInfo.InvariantCulture, m => m("SubscriptionId not available yet, deferring remove rics operation."));
                return;
            }

            // Only rics that were active are sent for removal. For example, list [A,Z] with active
            // {A} sends [A].
            var ricsToRemove = list.Where(ric => activeRics.Remove(ric)).ToArray();
            Logger.Trace(CultureInfo.InvariantCulture, m => m("Removing {0} rics from the subscription", ricsToRemove.Count()));
            if (ricsToRemove.Any())
            {
                realtimeService.RemoveItems(SubscriptionId.Value, ricsToRemove)
                    .HandleResult("Remove rics", SubscriptionId, Logger, error => SendError(error.Message, error.Type), RealtimeErrorType.RemoveRicsFailed);
            }
        }

        /// <summary>
        /// Clears IsRunning only. The subscription, the watchdog reference and the callback manager
        /// are not touched here. Derived classes can override this to release their own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Logger.Debug(CultureInfo.InvariantCulture, m => m("Dispose"));
                IsRunning = false;
            }
        }

        /// <summary>
        /// IsRunning is cleared first, so later add and remove calls only update the requested
        /// sets. Without an id, a completed task is returned, and the subscribe completion handler
        /// pauses the service subscription once the id arrives.
        /// </summary>
        internal Task Pause()
        {
            Logger.Debug(CultureInfo.InvariantCulture, m => m("Pause called for subId:{0}", SubscriptionId));
            IsRunning = false;
            serviceCallbackManager.Stop();

            if (!SubscriptionId.HasValue)
            {
                // A completed task lets callers await Pause the same way whether or not the
                // service was called.
                var tcs = new TaskCompletionSource<CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions.AsyncVoid>();
                tcs.TrySetResult(default(CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions.AsyncVoid));
                return tcs.Task;
            }
            return realtimeService.Pause(SubscriptionId.Value)
                .HandleResult(
                    "Pause",
                    SubscriptionId,
                    Logger,
                    error => SendError(error.Message, error.Type),
                    RealtimeErrorType.StopFailed);
        }

        /// <summary>
        /// Sets IsRunning and restarts callbacks. On success, FlushCommands sends the rics, fields
        /// and messages changed while paused. Without an id, the subscribe completion handler
        /// performs the flush instead.
        /// </summary>
        internal Task Resume()
        {
            Logger.Debug(CultureInfo.InvariantCulture, m => m("Resume called for subId:{0}", SubscriptionId));
            IsRunning = true;
            serviceCallbackManager.Start();

            if (!SubscriptionId.HasValue)
            {
                var tcs = new TaskCompletionSource<CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions.AsyncVoid>();
                tcs.TrySetResult(default(CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions.AsyncVoid));
                return tcs.Task;
            }
            return realtimeService.Resume(SubscriptionId.Value)
                .HandleResult(
                    "Resume",
                    SubscriptionId,
                    Logger,
                    error => SendError(error.Message, error.Type),
                    RealtimeErrorType.StartFailed,
                    FlushCommands); // Add fields and rics until now
        }

        /// <summary>
        /// Throws when Dispose has already run. It is available to derived classes before they act
        /// on the request.
        /// </summary>
        protected void ThrowIfDisposed()
        {
            Ensure.ObjectNotDisposed(this, disposed);
        }

        private RawRealtimeRequest BuildRawRealtimeRequest(OpenMode openMode)
        {
            // Field names are sent only when all fields is not set. An empty feed is sent as
            // service "Q".
            return new RawRealtimeRequest
            {
                AllFields = IsAllFields,
                DateAndTimeMode = ToRawTimeAndDateMode(TimeAndDateMode),
                FieldNames = !isAllFields && requestedFields != null ? requestedFields.ToArray() : new string[0],
                Items = requestedRics != null ? requestedRics.ToArray() : new string[0],
                Mode = openMode,
                Service = !string.IsNullOrEmpty(Feed) ? Feed : "Q" // if feed is not specified, consider the service as Q
            };
        }

        private RawGenericMessageRequest BuildRawGenericMessageRequest(string dataModel)
        {
            // Same settings as the realtime request, but with a single item and the
            // generic-message data model, with dataModel sent as its name.
            return new RawGenericMessageRequest
            {
                DataModel = (int)CyvaVio.Eikon.Ipc.DataModel.EikonGenericMessage,
                DataModelName = dataModel,
                AllFields = IsAllFields,
                DateAndTimeMode = ToRawTimeAndDateMode(TimeAndDateMode),
                FieldNames = !isAllFields && requestedFields != null ? requestedFields.ToArray() : new string[0],
                Item = requestedRics.First(),
                Service = !string.IsNullOrEmpty(Feed) ? Feed : "Q" // if feed is not specified, consider the service as Q
            };
        }
    }
}
