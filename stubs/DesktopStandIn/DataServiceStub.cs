// STAND-IN for the desktop application's data service (stub id "RawDataService"): exports one realtime and one
// chain service per client cookie, through the two hooks of 004's RawDataServiceStubImpl.
using CyvaVio.Eikon.Ipc.Stubs;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace DesktopStandIn
{
    /// <summary>
    /// The "RawDataService" stub: its hooks give the stub id of the client's realtime or chain service, exported
    /// through 004's GetStubIdForImplementation (one stub per service, one more use of it on each later call).
    /// </summary>
    public class DataServiceStub : RawDataServiceStubImpl
    {
        #region Fields

        private readonly UdapService udapService;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the "RawDataService" stub.
        /// </summary>
        /// <param name="bus">The bus.</param>
        /// <param name="remoteCoreProxy">The proxy to the clients' remoting services.</param>
        /// <param name="stubServices">The local stub manager.</param>
        /// <param name="stubId">The stub id ("RawDataService").</param>
        /// <param name="udapService">The UDAP service that knows the clients.</param>
        public DataServiceStub(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy,
            CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, UdapService udapService)
            : base(bus, remoteCoreProxy, stubServices, stubId, new DesktopDataService(udapService))
        {
            this.udapService = udapService;
        }

        #endregion

        #region Hooks

        /// <summary>The stub id of the client's realtime service.</summary>
        public override string GetStubIdFor_GetRawRealTimeService(string clientCookie)
        {
            return RawRealtimeServiceStubImpl.GetStubIdForImplementation(udapService.GetClient(clientCookie).Realtime, Bus, ProxyRemoteInfraServices, StubLocalInfraServices);
        }

        /// <summary>The stub id of the client's chain service.</summary>
        public override string GetStubIdFor_GetRawChainService(string clientCookie)
        {
            return RawChainServiceStubImpl.GetStubIdForImplementation(udapService.GetClient(clientCookie).Chain, Bus, ProxyRemoteInfraServices, StubLocalInfraServices);
        }

        #endregion
    }
}
