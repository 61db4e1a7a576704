/*
 * Registers the data-access services in the shared TinyIoC container once, and tears them down on
 * request. Configure runs Initialize under a lock guarded by a flag, so repeated or concurrent
 * calls register everything a single time until Reset clears the flag and disposes the current
 * container. Initialize registers IPC plumbing, environment, proxies, and realtime, time-series,
 * web-request and reference-data services, often as an unnamed variant plus a "Deferred" named
 * one. It then composes both sets into InternalDataServices. Several factories cache their result
 * in a captured local, which gives one shared instance per Initialize run.
 */
using System;
using Ipc = CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    internal static class Bootstrapper
    {
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Set only inside the lock, after Initialize returns. Configure and Reset read it both
        /// before and inside the lock, so they take the lock only when the state may change.
        /// </summary>
        private static bool isInitialized;

        /// <summary>
        /// Services registered by Initialize can be resolved through this container only after
        /// Configure has run.
        /// </summary>
        public static IIocContainer Container => TinyIoCContainer.Current;

        private static void Initialize()
        {
            var tinyIocContainer = TinyIoCContainer.Current;
            // Resolving IIocContainer is delegated to resolving TinyIoCContainer from the same
            // container, so components that depend on the interface get the container type.
            tinyIocContainer.Register<IIocContainer>((a, b) => a.Resolve<TinyIoCContainer>());

            // These locals are captured by the factory lambdas below. Each factory fills its local
            // on first resolve and returns it afterwards, so these registrations act as per-run
            // singletons without AsSingleton. A later Initialize run starts again from null.
            Udap.Ipc.Managed.Common.BusAdapter.IEikonBus eikonBus = null;
            Ipc.Infra.IRemotingServices remotingServicesProxy = null;
            Ipc.Infra.Stubs.RemotingServicesStubImpl remotingServicesStub = null;
            ISubscriptionWatchdog subscriptionWatchdog = null;

            // Ipc
            tinyIocContainer.Register<Udap.Ipc.Managed.Common.BusAdapter.IEikonBus>((a, b) =>
                eikonBus ?? (eikonBus = new Udap.Ipc.Managed.Common.BusAdapter.EikonBus(false, Udap.Ipc.Managed.Common.BusAdapter.EikonBus.UdapBusName)));

            // Registered as a singleton, so the remoting stub and every proxy below share one stub
            // manager.
            tinyIocContainer.Register<Ipc.ManagedInfra.IStubManager, Ipc.ManagedInfra.StubManager>().AsSingleton();

            // Resolves the bus through the cached factory above, so the proxy and the stub sit on
            // the same bus instance.
            tinyIocContainer.Register<Ipc.Infra.IRemotingServices>((a, b) =>
                remotingServicesProxy ?? (remotingServicesProxy = new Ipc.Infra.RemotingServicesProxyImpl(a.Resolve<Udap.Ipc.Managed.Common.BusAdapter.IEikonBus>(), null, "Core")));

            tinyIocContainer.Register<Ipc.Infra.Stubs.RemotingServicesStubImpl>((a, b) =>
                remotingServicesStub ?? (remotingServicesStub = new Ipc.Infra.Stubs.RemotingServicesStubImpl(
                    a.Resolve<Udap.Ipc.Managed.Common.BusAdapter.IEikonBus>(),
                    a.Resolve<Ipc.Infra.IRemotingServices>(),
                    null,
                    "ClientCore",
                    a.Resolve<Ipc.ManagedInfra.IStubManager>()))
            );

            // The Lazy wraps the Resolve method itself. The stub and its dependencies are built
            // only when Value is first read, not when the Lazy is resolved.
            tinyIocContainer.Register<Lazy<Ipc.Infra.Stubs.RemotingServicesStubImpl>>((a, b) => new Lazy<Ipc.Infra.Stubs.RemotingServicesStubImpl>(a.Resolve<Ipc.Infra.Stubs.RemotingServicesStubImpl>));

            // Environment
            tinyIocContainer.Register<Tools.IEikonEnvironment, Tools.EikonEnvironment>().AsSingleton();
            tinyIocContainer.Register<IConnection, Connection>().AsSingleton();

            // Ipc Proxies
            tinyIocContainer.Register<Lazy<Ipc.IRawUdapService>>((a, b) => new Lazy<Ipc.IRawUdapService>(a.Resolve<Ipc.IRawUdapService>));

            // This factory keeps no cached instance, unlike the bus and remoting factories. The
            // data and time-series proxies below follow the same pattern over the shared bus,
            // remoting proxy and stub manager.
            tinyIocContainer.Register<Ipc.IRawUdapService>((a, b) =>
                new Ipc.RawUdapServiceProxyImpl(
                    a.Resolve<CyvaVio.Udap.Ipc.Managed.Common.BusAdapter.IEikonBus>(),
                    a.Resolve<Ipc.Infra.IRemotingServices>(),
                    a.Resolve<Ipc.ManagedInfra.IStubManager>(),
                    "RawUdap"));

            tinyIocContainer.Register<IUdapService, UdapService>().AsSingleton();

            tinyIocContainer.Register<Ipc.IRawDataService>((a, b) =>
                new Ipc.RawDataServiceProxyImpl(
                    a.Resolve<Udap.Ipc.Managed.Common.BusAdapter.IEikonBus>(),
                    a.Resolve<Ipc.Infra.IRemotingServices>(),
                    a.Resolve<Ipc.ManagedInfra.IStubManager>(),
                    "RawDataService"));

            tinyIocContainer.Register<Ipc.IRawTimeSeriesService>((a, b) =>
                new Ipc.RawTimeSeriesServiceProxyImpl(
                    a.Resolve<Udap.Ipc.Managed.Common.BusAdapter.IEikonBus>(),
                    a.Resolve<Ipc.Infra.IRemotingServices>(),
                    a.Resolve<Ipc.ManagedInfra.IStubManager>(),
                    "TimeSeriesService"));

            tinyIocContainer.Register<Lazy<Ipc.IRawDataService>>((a, b) => new Lazy<Ipc.IRawDataService>(a.Resolve<Ipc.IRawDataService>));
            tinyIocContainer.Register<Lazy<Ipc.IRawTimeSeriesService>>((a, b) => new Lazy<Ipc.IRawTimeSeriesService>(a.Resolve<Ipc.IRawTimeSeriesService>));

            // Realtime services
            tinyIocContainer.Register<Common.IInternalService, Realtime.Impl.RealtimeService>("RT").AsMultiInstance();
            // The deferred realtime service is composed from the "Deferred" named data and chain
            // services, not the unnamed ones.
            tinyIocContainer.Register<Common.IInternalService>((a, b) => new DeferredRealtimeService(a.Resolve<Realtime.IRealtimeDataService>("Deferred"), a.Resolve<Realtime.IChainService>("Deferred")), "DeferredRealtimeService");

            // Unnamed and "Deferred" registrations of the same interface coexist. The name passed
            // to Resolve picks the implementation.
            tinyIocContainer.Register<Realtime.IRealtimeDataService, Realtime.Impl.RealtimeDataService>().AsMultiInstance();
            tinyIocContainer.Register<Realtime.IRealtimeDataService, Realtime.Impl.DeferredRealtimeDataService>("Deferred").AsMultiInstance();
            tinyIocContainer.Register<Realtime.IChainService, Realtime.Impl.ChainService>().AsMultiInstance();
            tinyIocContainer.Register<Realtime.IChainService, Realtime.Chain.Impl.DeferredChainService>("Deferred").AsMultiInstance();

            // TimeSeries Service
            tinyIocContainer.Register<TimeSeries.IInternalTimeSeriesService, TimeSeries.Impl.TimeSeriesDataService>().AsMultiInstance();
            tinyIocContainer.Register<TimeSeries.IInternalTimeSeriesService, TimeSeries.Impl.DeferredTimeSeriesDataService>("Deferred").AsMultiInstance();

            // Web Request Services
            tinyIocContainer.Register<WebServices.IWebRequestService, WebServices.WebRequestService>().AsSingleton();
            // Both web request services are singletons. The deferred symbology, data-table and
            // reference-data services therefore share one deferred web request instance.
            tinyIocContainer.Register<WebServices.IWebRequestService, WebServices.DeferredWebRequestService>("Deferred").AsSingleton();

            // ReferenceData services
            tinyIocContainer.Register<ISymbologyService, ReferenceData.SymbologyService>().AsMultiInstance();
            tinyIocContainer.Register<IDataTableService, ReferenceData.DataTableService>().AsMultiInstance();

            // These named factories pass the deferred web request service explicitly. The unnamed
            // registrations above leave the constructor arguments to the container.
            tinyIocContainer.Register<ISymbologyService>((a,b)=> new ReferenceData.SymbologyService(a.Resolve<WebServices.IWebRequestService>("Deferred")), "Deferred");
            tinyIocContainer.Register<IDataTableService>((a, b) => new ReferenceData.DataTableService(a.Resolve<WebServices.IWebRequestService>("Deferred")), "Deferred");

            tinyIocContainer.Register<Common.IInternalService, ReferenceData.ReferenceDataService>("ReferenceDataService").AsMultiInstance();

            tinyIocContainer.Register<Common.IInternalService>((a, b) => new 
                ReferenceData.DeferredReferenceDataService(
                    a.Resolve<WebServices.IWebRequestService>("Deferred"), 
                    a.Resolve<ISymbologyService>("Deferred"),
                    a.Resolve<IDataTableService>("Deferred")), 
                "DeferredReferenceDataService");


            // DataAccess Services
            tinyIocContainer.Register((a, b) =>
                (IInternalDataServices)new InternalDataServices(
                    a.Resolve<IUdapService>(),
                    a.Resolve<Tools.IEikonEnvironment>(),
                    a.Resolve<Common.IInternalService>("RT"),
                    a.Resolve<TimeSeries.IInternalTimeSeriesService>(),
                    a.Resolve<Common.IInternalService>("ReferenceDataService")
                    )
                );

            // The "Deferred" variant composes every deferred component. The unnamed one above uses
            // "RT", the unnamed time-series service and "ReferenceDataService". Neither factory
            // caches, so each resolve builds a new InternalDataServices.
            tinyIocContainer.Register((a, b) =>
                (IInternalDataServices)new InternalDataServices(
                    a.Resolve<IUdapService>(),
                    a.Resolve<Tools.IEikonEnvironment>(),
                    a.Resolve<Common.IInternalService>("DeferredRealtimeService"),
                    a.Resolve<TimeSeries.IInternalTimeSeriesService>("Deferred"),
                    a.Resolve<Common.IInternalService>("DeferredReferenceDataService")
                    )
                , "Deferred");
            
            IInternalDataServices singletonInternalDataServices = null;
            // The first resolve of "Singleton" builds a "Deferred" instance and keeps it. Later
            // "Singleton" resolves return that one object, while resolving "Deferred" directly
            // still builds new ones.
            tinyIocContainer.Register<IInternalDataServices>((a, b) => singletonInternalDataServices ?? (singletonInternalDataServices = a.Resolve<IInternalDataServices>("Deferred")), "Singleton");

            // The watchdog is created on first resolve, with 10000 passed to its constructor, and
            // is reused after that.
            tinyIocContainer.Register<ISubscriptionWatchdog>((a, b) => subscriptionWatchdog ?? (subscriptionWatchdog = new SubscriptionWatchdog(10000)));
        }

        public static void Configure()
        {
            // Fast path that skips the lock once initialization has completed.
            if (isInitialized) return;

            lock (SyncRoot)
            {
                // Rechecked under the lock, because another thread may have finished Initialize
                // while this one waited.
                if (isInitialized) return;

                Initialize();
                // Set only after Initialize returns. If Initialize throws, the flag stays false
                // and the next Configure runs it again.
                isInitialized = true;
            }
        }

        public static void Reset()
        {
            if (!isInitialized) return;

            lock (SyncRoot)
            {
                // The flag is cleared before Dispose runs, so if Dispose throws, a later Configure
                // still re-runs Initialize.
                if (!isInitialized) return;

                // Shutdown all object managed by the current TinyIoC container
                isInitialized = false;
                TinyIoCContainer.Current.Dispose();
            }
        }
    }
}
