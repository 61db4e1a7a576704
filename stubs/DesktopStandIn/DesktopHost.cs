// STAND-IN for the desktop application: the UDAP server at the other end of 004's proxies. The host joins the bus
// (hosting its server) and exports the stand-in services under the stub ids the SDK uses.
using System;
using Common.Logging;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.Infra.Stubs;
using CyvaVio.Eikon.Ipc.ManagedInfra;
using CyvaVio.Eikon.Ipc.Stubs;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace DesktopStandIn
{
    /// <summary>
    /// Hosts the desktop stand-in on a bus: "Core" (remoting services), "RawUdap", "RawDataService" (with one
    /// realtime and one chain service per client) and "TimeSeriesService". Used by <see cref="Program"/>, and by tests
    /// in-process.
    /// </summary>
    public sealed class DesktopHost : IDisposable
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly string busName;
        private readonly EikonBus bus;
        private readonly UdapService udapService = new UdapService();
        private readonly IDisposable[] stubs;
        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Joins the bus (hosting its server) and exports the stand-in services.
        /// </summary>
        /// <param name="busName">The bus name (the SDK's is <see cref="EikonBus.UdapBusName"/>).</param>
        public DesktopHost(string busName)
        {
            CyvaVio.Udap.Ipc.Managed.Common.Ensure.ArgumentNotNullOrEmpty(busName, "busName");
            this.busName = busName;
            bus = new EikonBus(false, busName);

            var stubManager = new StubManager();
            var clientCore = new RemotingServicesProxyImpl(bus, stubManager, "ClientCore");
            stubs = new IDisposable[]
            {
                new RemotingServicesStubImpl(bus, clientCore, stubManager, "Core", stubManager),
                new RawUdapServiceStubImpl(bus, clientCore, stubManager, "RawUdap", udapService),
                new DataServiceStub(bus, clientCore, stubManager, "RawDataService", udapService),
                new RawTimeSeriesServiceStubImpl(bus, clientCore, stubManager, "TimeSeriesService", new TimeSeriesService(), true),
                clientCore
            };
            Logger.Info(m => m("Desktop stand-in hosted on bus {0}.", busName));
        }

        #endregion

        #region Properties

        /// <summary>The UDAP service (it knows the clients).</summary>
        public UdapService UdapService
        {
            get { return udapService; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Stops serving: drops the clients, the stubs and the bus.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            foreach (var stub in stubs)
                stub.Dispose();
            udapService.Dispose();
            bus.Dispose();
            Logger.Info(m => m("Desktop stand-in on bus {0} stopped.", busName));
        }

        #endregion
    }
}
