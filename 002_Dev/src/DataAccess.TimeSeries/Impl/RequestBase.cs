using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Common.Logging;

using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using System.Threading.Tasks;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    /// <summary>
    /// Base class of requests.
    /// </summary>
    internal abstract class RequestBase : IDisposable
    {
        private static int currentRequestId;

        private readonly bool autoReload;
        private readonly object syncRoot = new object();

        private bool callbacksRegistered;

        private volatile bool canCancelRequest = false;
        private volatile bool canSendRequest = true;

        private bool disposed;

        private readonly string ric;

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestBase" /> class.
        /// </summary>
        /// <param name="autoReload">A value indicating whether the requests should be automatically reloaded when the event fires.</param>
        /// <param name="statusUpdatedAction">Action for status updates.</param>
        /// <param name="dataService">The data service.</param>
        protected RequestBase(bool autoReload, Action<IRequestStatus> statusUpdatedAction, IInternalTimeSeriesService dataService, string ric)
        {
            Ensure.ArgumentNotNull(dataService, "dataService");

            this.autoReload = autoReload;
            this.StatusUpdatedAction = statusUpdatedAction;
            this.DataService = dataService;
            this.ric = ric;
        }

        /// <summary>
        /// Gets a value indicating whether the request instance can send requests. Deriving classes should use this property.
        /// </summary>
        protected bool CanSendRequest
        {
            get { return this.canSendRequest; }
        }

        #region IRequest Members

        /// <summary>
        /// Gets the status updated action.
        /// </summary>
        public Action<IRequestStatus> StatusUpdatedAction { get; private set; }

        /// <summary>
        /// Gets the data service.
        /// </summary>
        /// <value>The data service.</value>
        public IInternalTimeSeriesService DataService { get; private set; }

        /// <summary>
        /// Gets the request id.
        /// </summary>
        public int RequestId { get; private set; }

        /// <summary>
        /// Releases the resources used by the request.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Revokes the cancellation of a request.
        /// </summary>
        public void RevokeCancellation()
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("RevokeCancellation (RequestId={0})", this.RequestId));

            this.canCancelRequest = false;
        }

        /// <summary>
        /// Occurs when RIC status changed.
        /// </summary>
        /// <param name="status">The current request status instance.</param>
        private void OnStatusChangedForAutoReload(IRequestStatus status)
        {
            if (status.State == RequestState.Reload)
            {
                // we rebuild everything here
                this.SendRequest().Finally(
                    ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing Send request."), ex),
                    DataAccessTaskScheduler.Instance);
            }
        }

        #region TimeSeries Requests

        /// <summary>
        /// Sends the request.
        /// </summary>
        public Task SendRequest()
        {
            Ensure.ObjectNotDisposed(this, this.disposed);

            Logger.Debug(CultureInfo.InvariantCulture, m => m("SendRequest"));

            //--- always try cancel request
            this.CancelRequest().Finally(
                ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing Cancel request."), ex),
                DataAccessTaskScheduler.Instance);
            //--- always try cancel request

            lock (this.syncRoot)
            {
                this.RequestId = GenerateRequestId();
                Logger.Trace(CultureInfo.InvariantCulture, m => m("Generated request Id : {0}", this.RequestId));

                this.RegisterCallbacks();

                var tcs = new TaskCompletionSource<AsyncVoid>(TaskCreationOptions.AttachedToParent);

                var requestTask = this.OnSend();
                this.canSendRequest = false;

                if (requestTask == null)
                {
                    Logger.Warn(CultureInfo.InvariantCulture, m => m("Response task null. (Id={0})", this.RequestId));
                }
                else
                {
                    //--- rendez-vous pattern

                    //--- handle response
                    var handleResultTask = this.HandleResponse(requestTask);
                    //--- handle response

                    //--- if everything succeeded, we resolve the outer task
                    handleResultTask
                            .Then(t => tcs.TrySetResult(new AsyncVoid()), DataAccessTaskScheduler.Instance)
                            .Finally(ex => tcs.TrySetException(ex), DataAccessTaskScheduler.Instance);
                    //--- if everything succeeded, we resolve the outer task

                    //--- once the request arrived to this step, we can revoke canceling
                    this.canCancelRequest = true;
                    //--- once the request arrived to this step, we can revoke canceling

                    return tcs.Task;
                }
                //--- rendez-vous pattern

                return tcs.Task;
            }
        }

        /// <summary>
        /// Cancels the request.
        /// </summary>
        public Task CancelRequest()
        {
            Ensure.ObjectNotDisposed(this, disposed);
            Logger.Debug(CultureInfo.InvariantCulture, m => m("CancelRequest (RequestId={0})", this.RequestId));

            lock (syncRoot)
            {
                this.OnCancel();
                this.UnregisterCallbacks();

                this.canSendRequest = true;

                var tcs = new TaskCompletionSource<AsyncVoid>(TaskCreationOptions.AttachedToParent);

                if (this.canCancelRequest)
                {
                    this.canCancelRequest = false;

                    if (DataService.Proxy != null)
                    {
                        Logger.Trace(CultureInfo.InvariantCulture, m => m("Send CancelRequest({0}, {1}) to server.", RequestId, this.DataService.ClientCookie));
                        var cancelTask = DataService.Proxy.CancelRequest(RequestId, DataService.ClientCookie);
                        if (DataService.ClientCookie != null) // no cookie before the service is up: nothing was added to the watchdog yet
                            ((AbstractDataService)DataService).SubscriptionWatchdog.RemoveTimeSeriesReference(RequestId, DataService.ClientCookie, this.DataService.Proxy);

                        if (cancelTask != null)
                        {
                            //--- handle response
                            var handleResultTask = this.HandleResponse(cancelTask);
                            //--- handle response

                            //--- if everything succeeded, we resolve the outer task
                            handleResultTask
                                    .Then(t => tcs.TrySetResult(new AsyncVoid()), DataAccessTaskScheduler.Instance)
                                    .Finally(ex => tcs.TrySetException(ex), DataAccessTaskScheduler.Instance);
                            //--- if everything succeeded, we resolve the outer task
                        }
                        else
                            Logger.Warn(CultureInfo.InvariantCulture, m => m("Cancel task null. (Id={0})", this.RequestId));
                    }
                    else
                        Logger.Warn(CultureInfo.InvariantCulture, m => m("Try cancel request in disposed context.", this.RequestId));
                }
                return tcs.Task;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Registers the callbacks.
        /// </summary>
        private void RegisterCallbacks()
        {
            if (this.callbacksRegistered)
            {
                return;
            }

            if (this.StatusUpdatedAction != null)
            {
                this.DataService.ServiceCallbackManager.RegisterStatusCallback(this.RequestId, this.StatusUpdatedAction, this.ric);
            }

            if (autoReload)
            {
                this.DataService.ServiceCallbackManager.RegisterStatusCallback(this.RequestId, this.OnStatusChangedForAutoReload, this.ric);
            }

            this.DataService.ServiceCallbackManager.RegisterRequest(this.RequestId, this);

            this.callbacksRegistered = true;
        }

        /// <summary>
        /// Unregisters the callbacks.
        /// </summary>
        private void UnregisterCallbacks()
        {
            if (!this.callbacksRegistered)
            {
                return;
            }

            if (this.StatusUpdatedAction != null
                || this.autoReload)
            {
                this.DataService.ServiceCallbackManager.UnregisterStatusCallback(this.RequestId);
            }

            this.DataService.ServiceCallbackManager.UnregisterRequest(this.RequestId);

            this.callbacksRegistered = false;
        }

        /// <summary>
        /// Handles the response of a task result request.
        /// </summary>
        /// <param name="requestTask">The request task.</param>
        /// <returns>An awaited task.</returns>
        private Task HandleResponse(Task<TSResult> requestTask)
        {
            Ensure.ArgumentNotNull(requestTask, "requestTask");

            return requestTask.TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .ContinueWith(task =>
                {
                    if (!task.TryHandleFaultedTask(aggEx =>
                    {
                        Logger.Error(CultureInfo.InvariantCulture, m => m("Request {0} failed.", aggEx, this.RequestId));
                        this.RaiseStatusUpdatedAction(aggEx.GetBaseException().GetType() == typeof(TimeoutException)
                            ? RequestErrorType.Timeout
                            : RequestErrorType.Unspecified);
                    }))
                    {
                        //--- we still check if the task didn't clearly fail
                        var result = requestTask.Result;
                        if (result.ErrorType != ErrorType.NoError)
                        {
                            Logger.Error(CultureInfo.InvariantCulture, m => m("Request {0} failed with result : {1}", this.RequestId, result));
                            this.RaiseStatusUpdatedAction(RequestErrorType.Unspecified);
                        }
                    }
                }, DataAccessTaskScheduler.Instance);
        }

        /// <summary>
        /// Raises the StatusUpdatedAction event.
        /// </summary>
        /// <param name="requestErrorType">Type of the request error.</param>
        private void RaiseStatusUpdatedAction(RequestErrorType requestErrorType)
        {
            if (StatusUpdatedAction != null)
            {
                StatusUpdatedAction(new RequestStatus(requestErrorType, ric));
            }
        }

        /// <summary>
        /// Turns an error callback into a status callback that calls it for the statuses carrying an error.
        /// </summary>
        /// <param name="errorCallback">The error callback; may be null.</param>
        /// <returns>The status callback, or null when <paramref name="errorCallback"/> is null.</returns>
        protected static Action<IRequestStatus> ToStatusAction(Action<TimeSeriesError> errorCallback)
        {
            if (errorCallback == null)
            {
                return null;
            }

            return status =>
            {
                if (status.Error != RequestErrorType.None)
                {
                    errorCallback(new TimeSeriesError(status.Error, status.Error.ToString()));
                }
            };
        }

        /// <summary>
        /// Generates the new request id.
        /// </summary>
        /// <returns>A new request id.</returns>
        private static int GenerateRequestId()
        {
            if (++currentRequestId == Int32.MaxValue)
            {
                currentRequestId = 0;
            }
            return currentRequestId;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly",
            Justification = "This is the generated pattern.")]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CancelRequest().Finally(
                    ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing Cancel request."), ex),
                    DataAccessTaskScheduler.Instance);
            }
            this.disposed = true;
        }

        #endregion

        /// <summary>
        /// Callback when sending data.
        /// </summary>
        protected abstract Task<TSResult> OnSend();

        /// <summary>
        /// Callback when canceling requests.
        /// </summary>
        protected abstract void OnCancel();
    }
}
