/*
 * Provides the realtime chain service by obtaining a raw chain service over IPC, registering this
 * instance as its client listener, and handing the outcome to a DeferredRawChainService that every
 * request and subscription setup is built on. InitializeSpecificService chains GetRawChainService
 * and SetClientListener, each bounded by Settings.UdaConnectionTimeout. It then either publishes
 * the raw service and marks the state Up, or pushes the error into both the shared deferred chain
 * service and the returned task. Public entry points first check disposal and service state. The
 * deferred variant also accepts state None, so requests can be built before registration
 * completes.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl {
    using Chain.Impl;
    using Common;
    using global::Common.Logging;
    using Eikon.Ipc;
    using Eikon.Ipc.Stubs;
    using ChainError = CyvaVio.Desktop.SDK.DataAccess.Realtime.ChainError;
    using IRawChainService = CyvaVio.Eikon.Ipc.IRawChainService;
    using IRawDataService = CyvaVio.Eikon.Ipc.IRawDataService;
    using IRawRealtimeServiceCallback = CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeServiceCallback;
    using Exceptions;
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Threading.Tasks;
    using Udap.Ipc.Managed.Common;
    using Udap.Ipc.Managed.Common.TaskExtensions;

    /// <summary>
    /// Acts as its own IPC callback: SetClientListener is given this instance.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed. Suppression is OK here.")]
    internal class ChainService : AbstractDataService, IChainService, IRawRealtimeServiceCallback
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created empty in the constructor and shared by all requests and setups;
        /// InitializeSpecificService later either supplies it the raw service and client cookie or
        /// fails it with the registration exception.
        /// </summary>
        private readonly DeferredRawChainService chainService;
        /// <summary>
        /// When true, EnsureValidState also accepts ServiceState.None, letting callers create
        /// requests before registration has finished.
        /// </summary>
        private readonly bool deferred;
        /// <summary>
        /// Lazy, so the raw data service is first created when InitializeSpecificService reads
        /// Value; Dispose disposes it only if that happened.
        /// </summary>
        private readonly Lazy<IRawDataService> rawDataService;
        private bool disposed;

        /// <summary>
        /// Public callers always get the non-deferred form; the deferred one is reached through the
        /// protected constructor.
        /// </summary>
        public ChainService(IUdapService udapService, Lazy<IRawDataService> rawDataService, ISubscriptionWatchdog watchdog) : this(udapService, rawDataService, watchdog, false) {}

        protected ChainService(IUdapService udapService, Lazy<IRawDataService> rawDataService, ISubscriptionWatchdog watchdog, bool deferred) : base(udapService, watchdog)
        {
            Ensure.ArgumentNotNull(rawDataService, "rawDataService");
            this.rawDataService = rawDataService;
            this.deferred = deferred;
            this.chainService = new DeferredRawChainService();
        }

        protected override DataService DataService { get { return DataService.Chain; } }

        protected override string Name { get { return "Realtime Chain"; } }


        /// <summary>
        /// Applies the RIC to a fresh setup; a null RIC throws before any setup is built.
        /// </summary>
        public IChainSubscriptionSetup SetupChainSubscription(string ric)
        {
            this.EnsureValidState();
            Ensure.ArgumentNotNull(ric, "ric");

            return this.SetupChainSubscription().WithRic(ric);
        }

        public IChainSubscriptionSetup SetupChainSubscription()
        {
            this.EnsureValidState();

            return new ChainSubscriptionSetup(this.chainService, this.SubscriptionWatchdog);
        }

        /// <summary>
        /// Overloads funnel into the four-argument form; this one passes a null feed and no header.
        /// </summary>
        public IChainRequest GetChain(string ric, Action<ReadOnlyCollection<string>> constituentsCallback, Action<ChainError> errorCallback = null)
        {
            return this.GetChain(ric, null, false, constituentsCallback, errorCallback);
        }

        public IChainRequest GetChain(string ric, string feed, Action<ReadOnlyCollection<string>> constituentsCallback, Action<ChainError> errorCallback = null)
        {
            return this.GetChain(ric, feed, false, constituentsCallback, errorCallback);
        }

        public IChainRequest GetChain(string ric, string feed, bool includeHeader, Action<ReadOnlyCollection<string>> constituentsCallback, Action<ChainError> errorCallback = null)
        {
            this.EnsureValidState();
            Ensure.ArgumentNotNull(ric, "ric");
            Ensure.ArgumentNotNull(constituentsCallback, "constituentsCallback");

            // A null feed defaults to "Q"; for example GetChain(ric, cb) sends feed "Q" with
            // includeHeader false, and the error callback may stay null.
            var request = new ChainRequest(this.chainService, this.SubscriptionWatchdog, ric, feed ?? "Q", includeHeader, constituentsCallback, errorCallback);
            return request.Send();
        }

        public IChainRequest GetChain(string ric, bool includeHeader, Action<ReadOnlyCollection<string>> constituentsCallback, Action<ChainError> errorCallback = null)
        {
            return this.GetChain(ric, null, includeHeader, constituentsCallback, errorCallback);
        }

        /// <summary>
        /// Status changes from the IPC side are ignored, and ServiceInformation is not changed
        /// here.
        /// </summary>
        public void OnServiceStatusChanged(string name, string realServiceName, string description, bool isLocalContribService, bool isRealService, Eikon.Ipc.ServiceState state) {}

        /// <summary>
        /// Rejects a disposed instance, then throws RealtimeException unless the state is Up, or
        /// None on a deferred instance; a non-deferred service still in None is rejected with the
        /// current state in the message.
        /// </summary>
        private void EnsureValidState()
        {
            Ensure.ObjectNotDisposed(this, this.disposed);
            Ensure.Is<RealtimeException>(
                this.ServiceInformation.State == Common.ServiceState.Up || (this.deferred && this.ServiceInformation.State == Common.ServiceState.None),
                string.Format(CultureInfo.InvariantCulture, "Service not up (currently {0})", this.ServiceInformation.State));
        }

        /// <summary>
        /// Registers this instance as listener within the connection timeout; an RTResult error
        /// comes back as a normal result for the caller to check, a timeout becomes a
        /// RealtimeException that keeps the original exception, and other failures pass through
        /// unchanged.
        /// </summary>
        private Task<RTResult> InternalSetClientListener(IRawChainService rawChainService)
        {
            Ensure.ArgumentNotNull(rawChainService, "rawChainService");

            // TrySet calls let whichever path settles first win; later attempts on the same task
            // are ignored.
            var tcs = new TaskCompletionSource<RTResult>();

            rawChainService.SetClientListener(this)
                .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Then(timeoutTask => tcs.TrySetResult(timeoutTask.Result), DataAccessTaskScheduler.Instance)
                .Finally(
                    ex =>
                        {
                            var handledException = ex is TimeoutException
                                ? new RealtimeException("The time allotted for registering to Realtime Chain service has expired.", ex)
                                : ex;

                            tcs.TrySetException(handledException);
                        },
                    DataAccessTaskScheduler.Instance);

            return tcs.Task;
        }

        /// <summary>
        /// Registration sequence: fetch the raw chain service for this client cookie, register as
        /// listener, then inspect the RTResult.
        /// </summary>
        protected override Task InitializeSpecificService()
        {
            var tcs = new TaskCompletionSource<AsyncVoid>();
            // Captured by the first continuation because the second one receives only the RTResult
            // but still needs the raw service.
            IRawChainService service = null;

            this.rawDataService.Value.GetRawChainService(this.ClientCookie)
                .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Then(
                    t1 =>
                    {
                        service = t1.Result;
                        return this.InternalSetClientListener(service);
                    },
                    DataAccessTaskScheduler.Instance)
                .Then(
                    t3 =>
                    {
                        // An RTResult error is not an exception, so it is turned into a
                        // DataServicesException that fails both the shared deferred chain service
                        // and the init task.
                        if (t3.Result.IsError)
                        {
                            Logger.Debug(
                                CultureInfo.InvariantCulture,
                                m => m("SetClientListener for Realtime Chain service has failed. Reason: {0}", t3.Result.Message));
                            var exception = new DataServicesException("Unable to register to the Realtime Chain service.");
                            this.chainService.TrySetException(exception);
                            tcs.TrySetException(exception);
                        }
                        else
                        {
                            Logger.Debug(
                                CultureInfo.InvariantCulture,
                                m => m("SetClientListener success. Client cookie = {0}", this.ClientCookie));

                            // Publishes the raw service and cookie to the shared deferred chain
                            // service, then sets the state Up so EnsureValidState accepts
                            // non-deferred callers.
                            this.chainService.TrySetService(service, this.ClientCookie);
                            this.ServiceInformation = new ServiceInformation(Common.ServiceState.Up, "Successfully registered to Realtime Chain service.");
                            tcs.TrySetResult(default(AsyncVoid));
                        }
                    },
                    DataAccessTaskScheduler.Instance)
                .Finally(
                    ex =>
                        {
                            // Unlike InternalSetClientListener, this timeout message does not keep
                            // the original exception; a listener timeout arrives here already
                            // wrapped as RealtimeException and passes through.
                            var handledException = ex is TimeoutException
                                ? new RealtimeException("The time allotted for contacting Realtime Chain service has expired.")
                                : ex;

                            this.chainService.TrySetException(handledException);
                            tcs.TrySetException(handledException);
                        },
                    DataAccessTaskScheduler.Instance);

            return tcs.Task;
        }

        /// <summary>
        /// Disposes the raw data service only if the Lazy had created it, so disposal never forces
        /// its creation; the flag stops repeated work, while base.Dispose is still called on every
        /// call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    Logger.Debug(CultureInfo.InvariantCulture, m => m("Dispose", new object[0]));

                    if (this.rawDataService.IsValueCreated)
                    {
                        var disposable = this.rawDataService.Value as IDisposable;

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
