/*
 * Implements the time series data service on top of AbstractDataService. It registers a client
 * listener with the raw IPC time series service, then offers request and subscription builders,
 * view and feed list lookups, and a Proxy for raw calls. InitializeSpecificService resolves the
 * Lazy raw service and then either hands the live service to the deferred proxy or fails the proxy
 * with the registration error. Every public entry point first calls EnsureValidState, which
 * rejects a disposed object and also rejects any state other than Up, unless the service was built
 * as deferred.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    using System.Globalization;
    using System.Text;
    using System.Threading.Tasks;

    using Common;
    using global::Common.Logging;
    using Eikon.Ipc;
    using Exceptions;
    using Metadata;
    using Metadata.Impl;
    using Udap.Ipc.Managed.Common;
    using Udap.Ipc.Managed.Common.TaskExtensions;
    using ServiceState = Common.ServiceState;

    internal class TimeSeriesDataService : AbstractDataService, IInternalTimeSeriesService
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Handed out as Proxy; InitializeSpecificService later gives it either the live raw
        /// service and cookie or the registration exception.
        /// </summary>
        private readonly DeferredRawTimeSeriesService deferredRawTimeSeriesService;
        /// <summary>
        /// Kept Lazy so the raw IPC service is not created until InitializeSpecificService reads
        /// Value. Dispose checks IsValueCreated so it does not create the service just to dispose
        /// it.
        /// </summary>
        private readonly Lazy<IRawTimeSeriesService> rawTimeSeriesService;
        /// <summary>
        /// When true, EnsureValidState also accepts ServiceState.None; only the protected
        /// constructor can set it.
        /// </summary>
        private readonly bool deferred;

        private bool disposed;

        /// <summary>
        /// Public constructor with deferred set to false, so callers get an error unless the
        /// service state is Up.
        /// </summary>
        public TimeSeriesDataService(IUdapService udapService, Lazy<IRawTimeSeriesService> rawTimeSeriesService, ISubscriptionWatchdog watchdog)
                : this(udapService, rawTimeSeriesService, watchdog, false)
        {
            Ensure.ArgumentNotNull(rawTimeSeriesService, "rawTimeSeriesService");

            this.Metadata = new MetadataService(this);
            this.rawTimeSeriesService = rawTimeSeriesService;
            
            this.deferredRawTimeSeriesService = new DeferredRawTimeSeriesService();
            
            this.ServiceCallbackManager = new ServiceCallbackManager();
        }

        protected TimeSeriesDataService(IUdapService udapService, Lazy<IRawTimeSeriesService> rawTimeSeriesService, ISubscriptionWatchdog watchdog, bool deferred) : base(udapService, watchdog)
        {
            Ensure.ArgumentNotNull(rawTimeSeriesService, "rawTimeSeriesService");

            this.Metadata = new MetadataService(this);
            this.rawTimeSeriesService = rawTimeSeriesService;
            this.deferred = deferred;

            this.deferredRawTimeSeriesService = new DeferredRawTimeSeriesService();

            this.ServiceCallbackManager = new ServiceCallbackManager();
        }

        protected override DataService DataService
        {
            get { return DataService.TimeSeries; }
        }

        protected override string Name
        {
            get { return "Time Series"; }
        }

        public ServiceCallbackManager ServiceCallbackManager { get; private set; }

        /// <summary>
        /// Returns the deferred wrapper, never the raw service, so raw calls go through its Enqueue
        /// path.
        /// </summary>
        public IRawTimeSeriesService Proxy
        {
            get { return this.deferredRawTimeSeriesService; }
        }

        public ITimeSeriesDataRequestSetup SetupDataRequest()
        {
            this.EnsureValidState();

            return new DataRequestSetup(this);
        }

        /// <summary>
        /// The state check runs before the ric check, so a disposed or not-yet-up service reports
        /// that problem even for an empty ric.
        /// </summary>
        public ITimeSeriesDataRequestSetup SetupDataRequest(string ric)
        {
            this.EnsureValidState();

            Ensure.ArgumentNotNullOrEmpty(ric, "ric");

            return new DataRequestSetup(this).WithRic(ric);
        }

        public ITimeSeriesDataSubscriptionSetup SetupDataSubscription()
        {
            this.EnsureValidState();

            // The subscription builder also receives the watchdog held by the base class.
            return new DataSubscriptionSetup(this, this.SubscriptionWatchdog);
        }

        public ITimeSeriesDataSubscriptionSetup SetupDataSubscription(string ric)
        {
            this.EnsureValidState();

            Ensure.ArgumentNotNullOrEmpty(ric, "ric");

            return new DataSubscriptionSetup(this, this.SubscriptionWatchdog).WithRic(ric);
        }

        public IMetadataService Metadata { get; private set; }

        public IViewListRequest GetViewList(string ric, Action<System.Collections.Generic.IEnumerable<View>> viewsCallback, Action<TimeSeriesError> errorCallback)
        {
            this.EnsureValidState();

            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(viewsCallback, "viewsCallback");

            // Passes null for the feed. errorCallback is passed on without a null check, unlike
            // viewsCallback.
            var getViewRecordListRequest = new ViewListRequest(ric, null, viewsCallback, errorCallback, this);

            // The send is not awaited: the request object is returned at once, and the Finally
            // handler only logs an exception from the send, on DataAccessTaskScheduler.
            getViewRecordListRequest.SendRequest().Finally(
                ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetViewList request."), ex),
                DataAccessTaskScheduler.Instance);

            return getViewRecordListRequest;
        }

        public IViewListRequest GetViewList(string ric, string feed, Action<System.Collections.Generic.IEnumerable<View>> viewsCallback, Action<TimeSeriesError> errorCallback)
        {
            this.EnsureValidState();

            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNullOrEmpty(feed, "feed");
            Ensure.ArgumentNotNull(viewsCallback, "viewsCallback");

            var getViewRecordListRequest = new ViewListRequest(ric, feed, viewsCallback, errorCallback, this);

            getViewRecordListRequest.SendRequest()
                .Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetViewList request."), ex), DataAccessTaskScheduler.Instance);

            return getViewRecordListRequest;
        }

        public IFeedListRequest GetFeedList(Action<System.Collections.Generic.IEnumerable<Feed>> feedsCallback, Action<TimeSeriesError> errorCallback)
        {
            this.EnsureValidState();

            Ensure.ArgumentNotNull(feedsCallback, "feedsCallback");

            // Same pattern as GetViewList: errorCallback is not checked, the send is not awaited,
            // and failures are only logged.
            var getFeedListRequest = new FeedListRequest(feedsCallback, errorCallback, this);

            getFeedListRequest.SendRequest()
                .Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetFeedList request."), ex), DataAccessTaskScheduler.Instance);

            return getFeedListRequest;
        }

        /// <summary>
        /// Example: with deferred false and state None, the check throws TimeSeriesException with
        /// "Service not up (currently None)". With deferred true, the same state passes. Any state
        /// other than Up or None fails in both cases.
        /// </summary>
        private void EnsureValidState()
        {
            Ensure.ObjectNotDisposed(this, this.disposed);
            Ensure.Is<TimeSeriesException>(this.ServiceInformation.State == ServiceState.Up || (this.ServiceInformation.State == ServiceState.None && this.deferred),
                string.Format(CultureInfo.InvariantCulture, "Service not up (currently {0})", this.ServiceInformation.State));
        }

        protected override Task InitializeSpecificService()
        {
            // The TaskCompletionSource turns the callback chain into the returned Task, with
            // AsyncVoid as an empty result type.
            var tcs = new TaskCompletionSource<AsyncVoid>();
            // ServiceCallbackManager is registered as the listener for this ClientCookie. The call
            // is failed with a TimeoutException if no answer arrives within
            // Settings.UdaConnectionTimeout.
            this.rawTimeSeriesService.Value.SetClientListener(this.ClientCookie, this.ServiceCallbackManager)
                .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Then(
                    timeoutTask =>
                        {
                            // A reply can arrive in time yet report a failure. That case is logged
                            // with the cookie, message, type and code, and both the proxy and the
                            // returned task are failed with the same TimeSeriesException.
                            if (timeoutTask.Result.ErrorType != ErrorType.NoError)
                            {
                                var message = new StringBuilder();
                                message.AppendFormat(CultureInfo.InvariantCulture, "SetClientListener has failed for Time Series service.\n");
                                message.AppendFormat(CultureInfo.InvariantCulture, "ClientCookie: {0}\n", this.ClientCookie);
                                message.AppendFormat(CultureInfo.InvariantCulture, "Error message: {0}\n", timeoutTask.Result.Message);
                                message.AppendFormat(CultureInfo.InvariantCulture, "Error type: {0}\n", timeoutTask.Result.ErrorType);
                                message.AppendFormat(CultureInfo.InvariantCulture, "Error code {0}\n", timeoutTask.Result.ErrorCode);
                                Logger.Error(message.ToString());

                                var e = new TimeSeriesException("Unable to register to the Time Series service.");

                                this.deferredRawTimeSeriesService.TrySetException(e);
                                tcs.TrySetException(e);
                            }
                            else
                            {
                                Logger.TraceFormat("Time Series listener attached. (Cookie={0})", this.ClientCookie);
                                // State becomes Up before the proxy gets the service and before
                                // the task completes, so code continuing from either already
                                // passes EnsureValidState.
                                this.ServiceInformation = new ServiceInformation(ServiceState.Up, "Successfully registered to Time Series service.");
                                this.deferredRawTimeSeriesService.TrySetService(this.rawTimeSeriesService.Value, this.ClientCookie);

                                tcs.TrySetResult(new AsyncVoid());
                            }
                        },
                    DataAccessTaskScheduler.Instance)
                .Finally(ex =>
                    {
                        // Only a timeout is rewrapped as a TimeSeriesException; any other
                        // exception is passed on as is. TrySetException on the
                        // TaskCompletionSource does nothing if the task was already completed
                        // above.
                        var e = ex is TimeoutException ? new TimeSeriesException("The time allotted for contacting Time Series service has expired.", ex) : ex;

                        this.deferredRawTimeSeriesService.TrySetException(e);
                        tcs.TrySetException(e);
                    },
                    DataAccessTaskScheduler.Instance);

            return tcs.Task;
        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Base class is calling this method.")]
        protected override void Dispose(bool disposing)
        {
            // Repeat calls skip the cleanup but still reach base.Dispose.
            if (!this.disposed)
            {
                // Managed cleanup runs only on an explicit Dispose, not from a finalizer.
                if (disposing)
                {
                    Logger.Debug("Dispose");

                    // The raw service is disposed only if the Lazy was resolved and the service
                    // implements IDisposable; the deferred wrapper and callback manager are not
                    // disposed here.
                    if (this.rawTimeSeriesService.IsValueCreated)
                    {
                        var disposable = this.rawTimeSeriesService.Value as IDisposable;

                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }

                this.disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
