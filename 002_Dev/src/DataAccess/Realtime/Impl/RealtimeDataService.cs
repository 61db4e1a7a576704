/*
 * RealtimeDataService connects to the realtime data backend through an IPC raw data service and
 * registers itself as the callback listener. It hands out subscription setups, request setups,
 * single requests and single subscriptions, all built on one DeferredRawRealtimeService.
 * InitializeSpecificService gets the raw realtime service for the client cookie and registers this
 * object as listener, both under a timeout. It then either gives that raw service and cookie to
 * the shared deferred proxy and marks the service Up, or fails the proxy and the returned task
 * with the same exception. Feed status callbacks are gathered in a dictionary keyed by real
 * service name and passed to a single registered handler whenever an entry changed.
 * DeferredRealtimeDataService differs only by passing deferred = true, which lets the setup
 * methods run while the service state is still None.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;

    using global::Common.Logging;

    using Desktop.SDK.DataAccess.Common;
    using Desktop.SDK.DataAccess.Exceptions;
    using CyvaVio.Udap.Ipc.Managed.Common;
    using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;
    using CyvaVio.Eikon.Ipc;
    using CyvaVio.Eikon.Ipc.Stubs;
    using IRawDataService = CyvaVio.Eikon.Ipc.IRawDataService;
    using IRawRealtimeService = CyvaVio.Eikon.Ipc.IRawRealtimeService;
    using IRawRealtimeServiceCallback = CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeServiceCallback;
    using ServiceInformation = Desktop.SDK.DataAccess.Common.ServiceInformation;
    using ServiceState = CyvaVio.Eikon.Ipc.ServiceState;

    /// <summary>
    /// Encapsulates the access to the Realtime Data service.
    /// </summary>
    internal class RealtimeDataService : AbstractDataService, IRealtimeDataService, IRawRealtimeServiceCallback
    {
        #region Static members

        /// <summary>
        /// Logger for this instance.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        #endregion Static members

        #region Instance members

        /// <summary>
        /// When true, EnsureValidState also accepts ServiceState.None, so callers can build
        /// requests before initialization has made the service Up.
        /// </summary>
        private readonly bool deferred;
        /// <summary>
        /// One proxy shared by every setup, request and subscription this instance creates;
        /// InitializeSpecificService later gives it either the real service or an exception.
        /// </summary>
        private readonly DeferredRawRealtimeService deferredRealtimeService;
        /// <summary>
        /// Only Value is read, during initialization; Dispose checks IsValueCreated so that
        /// disposing never creates the raw service.
        /// </summary>
        private readonly Lazy<IRawDataService> rawDataService;
        /// <summary>
        /// Keyed by the real service name; the shown code adds and updates entries but never
        /// removes them.
        /// </summary>
        private readonly Dictionary<string, FeedInformation> serviceStatuses;
        /// <summary>
        /// Set by Dispose and checked first by EnsureValidState, which throws
        /// ObjectDisposedException once it is true.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Feed state changed callbacks
        /// </summary>
        private Action<FeedInformation> feedStateChangedAction;

        #endregion Instance members

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RealtimeDataService"/> class.
        /// </summary>
        /// <param name="udapService">The <see cref="IUdapService"/> to use to connect with the Realtime Data service.</param>
        /// <param name="rawDataService">A proxy-like object for obtaining an instance of <see cref="IRawRealtimeService"/>.</param>
        /// <param name="watchdog">Subscription watchdog implementation. Must be singleton to allow reopening deferred requests.</param>
        /// <exception cref="ArgumentNullException">The following arguments are null: udapService, rawDataService, or watchdog</exception>
        public RealtimeDataService(IUdapService udapService, Lazy<IRawDataService> rawDataService, ISubscriptionWatchdog watchdog)
            : this(udapService, rawDataService, watchdog, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RealtimeDataService"/> class.
        /// </summary>
        /// <param name="udapService">The <see cref="IUdapService"/> to use to connect with the Realtime Data service.</param>
        /// <param name="rawDataService">A proxy-like object for obtaining an instance of <see cref="IRawRealtimeService"/></param>
        /// <param name="watchdog">Subscription watchdog implementation. Must be singleton to allow reopening deferred requests.</param>
        /// <param name="deferred">If true, a deferred proxy will be used. It should be true only for the <see cref="DeferredRealtimeDataService"/>.</param>
        /// <exception cref="ArgumentNullException">The following arguments are null: udapService, rawDataService, or watchdog</exception>
        protected RealtimeDataService(IUdapService udapService, Lazy<IRawDataService> rawDataService, ISubscriptionWatchdog watchdog, bool deferred)
            : base(udapService, watchdog)
        {
            // Only rawDataService is checked here; udapService and watchdog are passed on to the
            // base constructor.
            Ensure.ArgumentNotNull(rawDataService, "rawDataService");

            this.rawDataService = rawDataService;
            this.deferred = deferred;
            // Created before any connection exists, so setup objects can hold it immediately and
            // are served once initialization completes.
            this.deferredRealtimeService = new DeferredRawRealtimeService();

            this.serviceStatuses = new Dictionary<string, FeedInformation>();
        }

        /// <summary>
        /// Returns the type of the service.
        /// </summary>
        protected override DataService DataService => DataService.Realtime;

        /// <summary>
        /// Returns the name of the service for logging purposes.
        /// </summary>
        protected override string Name => "Realtime Data";

        /// <inheritdoc />
        public void OnServiceStatusChanged(string name, string realServiceName, string description, bool isLocalContribService, bool isRealService, ServiceState state)
        {
            FeedInformation info;

            var changed = false;

            // Example: the first callback for real name "X" creates the entry, so changed is true
            // whatever follows. A later callback for "X" notifies only if AddAliases or
            // ChangeState reports a change.
            if (!this.serviceStatuses.TryGetValue(realServiceName, out info))
            {
                // ToFeedState throws ArgumentOutOfRangeException for any state other than Unknown,
                // Up or Down, before the entry is stored.
                info = new FeedInformation(realServiceName, ToFeedState(state), description);
                this.serviceStatuses[realServiceName] = info;

                changed = true;
            }

            // Only a non-real service contributes its own name, added as an alias of the real feed
            // it maps to.
            if (!isRealService)
            {
                changed |= info.AddAliases(name);
            }

            // Also runs right after creation, with the same state the new entry was built with.
            changed |= info.ChangeState(ToFeedState(state));

            // The handler is called only when one is registered and something about the feed
            // changed.
            if (this.feedStateChangedAction == null || !changed)
            {
                return;
            }

            this.feedStateChangedAction(info);
        }

        /// <inheritdoc />
        public IEnumerable<FeedInformation> Feeds => this.serviceStatuses.Values;

        /// <inheritdoc />
        public IRealtimeDataService OnFeedStateChanged(Action<FeedInformation> feedStateChanged)
        {
            // Replaces any earlier handler, because only one is kept. It then replays every known
            // feed so a late registrant sees the current states.
            this.feedStateChangedAction = feedStateChanged;
            foreach (var info in this.serviceStatuses.Values)
            {
                this.feedStateChangedAction(info);
            }

            // Returns this instance so calls can be chained.
            return this;
        }

        /// <inheritdoc />
        public IRealtimeDataSubscriptionSetup SetupDataSubscription(string ric, params string[] additionalRics)
        {
            // The service state is checked before the argument, so a disposed or not-up service
            // fails first even when ric is null.
            this.EnsureValidState();
            Ensure.ArgumentNotNull(ric, "ric");

            // Delegates to the parameterless overload, which runs EnsureValidState again before
            // creating the setup.
            return this.SetupDataSubscription().WithRics(ric, additionalRics);
        }

        /// <inheritdoc />
        public IRealtimeDataSubscriptionSetup SetupDataSubscription(IEnumerable<string> rics)
        {
            this.EnsureValidState();
            Ensure.ArgumentNotNull(rics, "rics");

            return this.SetupDataSubscription().WithRics(rics);
        }

        /// <inheritdoc />
        public IRealtimeDataSubscriptionSetup SetupDataSubscription(string ric)
        {
            this.EnsureValidState();
            Ensure.ArgumentNotNull(ric, "ric");

            return this.SetupDataSubscription().WithRic(ric);
        }

        /// <inheritdoc />
        public IRealtimeDataSubscriptionSetup SetupDataSubscription()
        {
            this.EnsureValidState();

            // Each call returns a new setup that shares the deferred proxy and the watchdog.
            return new DataSubscriptionSetup(this.deferredRealtimeService, this.SubscriptionWatchdog);
        }

        /// <inheritdoc />
        public IRealtimeDataRequestSetup SetupDataRequest(string ric, params string[] additionalRics)
        {
            this.EnsureValidState();
            Ensure.ArgumentNotNull(ric, "ric");
            // A null additionalRics array is accepted, but any null element in it raises
            // ArgumentException; the subscription overloads do not make this element check.
            Ensure.Is<ArgumentException>((additionalRics == null) || additionalRics.All(r => r != null), "additionalRics contains one or more null values.", "additionalRics");

            return this.SetupDataRequest().WithRics(ric, additionalRics);
        }

        /// <inheritdoc />
        public IRealtimeDataRequestSetup SetupDataRequest(IEnumerable<string> rics)
        {
            this.EnsureValidState();
            Ensure.ArgumentNotNull(rics, "rics");

            // The sequence is copied once so the null check and WithRics read the same elements
            // and the source is enumerated only once.
            var listOfRics = rics.ToList();

            Ensure.Is<ArgumentException>(listOfRics.All(r => r != null), "rics contains one or more null values.", "rics");

            return this.SetupDataRequest().WithRics(listOfRics);
        }

        /// <inheritdoc />
        public IRealtimeDataRequestSetup SetupDataRequest(string ric)
        {
            this.EnsureValidState();
            Ensure.ArgumentNotNull(ric, "ric");

            return this.SetupDataRequest().WithRic(ric);
        }

        /// <inheritdoc />
        public IRealtimeDataRequestSetup SetupDataRequest()
        {
            this.EnsureValidState();

            return new DataRequestSetup(this.deferredRealtimeService, this.SubscriptionWatchdog);
        }

        /// <inheritdoc />
        public IRealtimeSingleDataRequest Request(string ric, string field, Action<SingleFieldValue> onDataReceived, Action<SingleDataRequestError> onError = null)
        {
            // Passing null as feed makes the full overload use its default feed "Q".
            return this.Request(ric, field, null, onDataReceived, onError);
        }

        /// <inheritdoc />
        public IRealtimeSingleDataRequest Request(string ric, string field, string feed, Action<SingleFieldValue> onDataReceived, Action<SingleDataRequestError> onError = null)
        {
            this.EnsureValidState();
            Ensure.ArgumentNotNull(ric, "ric");
            Ensure.ArgumentNotNull(field, "field");
            Ensure.ArgumentNotNull(onDataReceived, "onDataReceived");

            var request = new SingleDataRequest(this.deferredRealtimeService, this.SubscriptionWatchdog, ric, field, feed ?? "Q", onDataReceived, onError);
            // The subscribe task is not returned or awaited: its failures are only logged on
            // DataAccessTaskScheduler, and the request object goes back to the caller at once.
            request.Subscribe(OpenMode.Normal)
                .Finally(
                    ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error ocurred while processing realtime subscribe request."), ex),
                    DataAccessTaskScheduler.Instance);

            return request;
        }

        /// <inheritdoc />
        public IRealtimeSingleDataSubscription Subscribe(string ric, string field, Action<SingleFieldValue> onDataUpdated, Action<SingleDataSubscriptionError> onError = null)
        {
            return this.Subscribe(ric, field, null, onDataUpdated, onError);
        }

        /// <inheritdoc />
        public IRealtimeSingleDataSubscription Subscribe(string ric, string field, string feed, Action<SingleFieldValue> onDataReceived, Action<SingleDataSubscriptionError> onError = null)
        {
            this.EnsureValidState();
            Ensure.ArgumentNotNull(ric, "ric");
            Ensure.ArgumentNotNull(field, "field");
            // The argument name reported is "onDataUpdated", which matches the parameter of the
            // shorter overload.
            Ensure.ArgumentNotNull(onDataReceived, "onDataUpdated");

            var subscription = new SingleDataSubscription(this.deferredRealtimeService, this.SubscriptionWatchdog, ric, field, feed ?? "Q", onDataReceived, onError);
            // The caller receives whatever Start returns, not the constructed subscription itself.
            return subscription.Start();
        }

        #endregion Constructors and Destructor

        /// <summary>
        /// Ensures that the instance of <see cref="RealtimeDataService"/> is valid.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The instance of <see cref="RealtimeDataService"/> has been disposed.</exception>
        private void EnsureValidState()
        {
            // Disposal is checked before state. The RealtimeException message includes the current
            // state, for example "Service not up (currently None)".
            Ensure.ObjectNotDisposed(this, this.disposed);
            Ensure.Is<RealtimeException>(
                this.ServiceInformation.State == Common.ServiceState.Up || (this.deferred && this.ServiceInformation.State == Common.ServiceState.None),
                string.Format(CultureInfo.InvariantCulture, "Service not up (currently {0})", this.ServiceInformation.State));
        }

        /// <summary>
        /// Runs SetClientListener under Settings.UdaConnectionTimeout. Success copies the RTResult,
        /// including an error result, into a separate TaskCompletionSource. On failure a
        /// TimeoutException becomes a RealtimeException that keeps the timeout as its inner
        /// exception, and any other exception passes through unchanged.
        /// </summary>
        private Task<RTResult> InternalSetClientListener(IRawRealtimeService rawRealtimeService)
        {
            Ensure.ArgumentNotNull(rawRealtimeService, "rawRealtimeService");

            var tcs = new TaskCompletionSource<RTResult>();
            rawRealtimeService.SetClientListener(this)
                .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Then(timeoutTask => tcs.TrySetResult(timeoutTask.Result), DataAccessTaskScheduler.Instance)
                .Finally(
                    ex =>
                        {
                            var exception = (ex is TimeoutException)
                                ? new RealtimeException("The time allotted for registering to Realtime Data service has expired.", ex)
                                : ex;

                            // TrySet calls let whichever continuation finishes first decide the
                            // task's outcome, so a later completion is ignored without throwing.
                            tcs.TrySetException(exception);
                        },
                    DataAccessTaskScheduler.Instance);

            return tcs.Task;
        }

        /// <inheritdoc />
        protected override Task InitializeSpecificService()
        {
            // Completed with no value; the AsyncVoid result only signals success.
            var tcs = new TaskCompletionSource<AsyncVoid>();

            // Captured by the continuations so the second step can hand the same instance to the
            // deferred proxy.
            IRawRealtimeService realtimeService = null;
            // Steps run in order: get the raw realtime service for this client cookie under a
            // timeout, register this object as its listener, and then check the RTResult.
            this.rawDataService.Value.GetRawRealTimeService(this.ClientCookie)
                .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Then(t1 =>
                    {
                        realtimeService = t1.Result;
                        return this.InternalSetClientListener(realtimeService);
                    }, DataAccessTaskScheduler.Instance)
                .Then(t3 =>
                    {
                        // An error RTResult is logged at debug level, and the proxy and the
                        // returned task both fail with one RealtimeException. ServiceInformation
                        // keeps its previous state in this case.
                        if (t3.Result.IsError)
                        {
                            Logger.Debug(CultureInfo.InvariantCulture, m => m("SetClientListener for Realtime Data service has failed. Reason: {0}", t3.Result.Message));

                            var exception = new RealtimeException("Unable to register to the Realtime Data service.");
                            this.deferredRealtimeService.TrySetException(exception);
                            tcs.TrySetException(exception);
                            return;
                        }

                        var message = string.Format(
                                            CultureInfo.InvariantCulture,
                                            "Realtime proxy creation succeeded with the following client cookie {0}",
                                            this.ClientCookie);

                        Logger.Debug(CultureInfo.InvariantCulture, m => m(message));
                        // The proxy receives the service before ServiceInformation becomes Up, so
                        // anything allowed through by the Up state finds a usable proxy.
                        this.deferredRealtimeService.TrySetService(realtimeService, this.ClientCookie);
                        
                        this.ServiceInformation = new ServiceInformation(Common.ServiceState.Up, message);

                        tcs.TrySetResult(default(AsyncVoid));
                    }, DataAccessTaskScheduler.Instance)
                .Finally(
                    ex =>
                        {
                            // A timeout here becomes a RealtimeException without the original as
                            // its inner exception. A RealtimeException already produced by
                            // InternalSetClientListener passes through unchanged.
                            var exception = (ex is TimeoutException)
                                ? new RealtimeException("The time allotted for contacting Realtime Data service has expired.")
                                : ex;

                            // Failing both the proxy and the task means pending proxy users and
                            // the initializing caller see the same exception.
                            this.deferredRealtimeService.TrySetException(exception);
                            tcs.TrySetException(exception);
                        },
                    DataAccessTaskScheduler.Instance);

            return tcs.Task;
        }

        /// <summary>
        /// Maps the IPC service state to the public feed state. Only Unknown, Up and Down are
        /// handled, and any other value throws.
        /// </summary>
        private static FeedState ToFeedState(ServiceState state)
        {
            switch (state)
            {
                case ServiceState.Unknown:
                    return FeedState.Unknown;
                case ServiceState.Up:
                    return FeedState.Up;
                case ServiceState.Down:
                    return FeedState.Down;
                default:
                    throw new ArgumentOutOfRangeException("state");
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // A repeated Dispose skips this class's cleanup but still calls base.Dispose each
            // time.
            if (!this.disposed)
            {
                if (disposing)
                {
                    Logger.Debug(CultureInfo.InvariantCulture, m => m("Dispose"));

                    // The raw service is disposed only if it was actually created and implements
                    // IDisposable; an exception from its Dispose is swallowed.
                    if (this.rawDataService.IsValueCreated && (this.rawDataService.Value is IDisposable))
                    {
                        try
                        {
                            ((IDisposable)this.rawDataService.Value).Dispose();
                        }
                        catch (Exception)
                        {
                            // Don't care about failures when releasing
                        }
                    }
                }

                // Set even when disposing is false, so later calls to EnsureValidState throw
                // ObjectDisposedException.
                this.disposed = true;
            }

            base.Dispose(disposing);
        }
    }

    /// <inheritdoc />
    internal class DeferredRealtimeDataService : RealtimeDataService
    {
        #region Constructors and Destructor

        /// <inheritdoc />
        public DeferredRealtimeDataService(IUdapService udapService, Lazy<IRawDataService> rawDataService, ISubscriptionWatchdog watchdog)
            : base(udapService, rawDataService, watchdog, true)
        {
        }

        #endregion
    }
}
