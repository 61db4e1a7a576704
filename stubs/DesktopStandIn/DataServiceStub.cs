// STAND-IN for the desktop application's data service (stub id "RawDataService"): exports one realtime and one
// chain service per client cookie, through the two hooks of 004's RawDataServiceStubImpl.
using System;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Eikon.Ipc.Stubs;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace DesktopStandIn
{
    /// <summary>
    /// The "RawDataService" stub: its hooks give the stub id of the client's realtime or chain service, creating the
    /// stub on first use (and counting one more use of it afterwards, as 004's generated factories do).
    /// </summary>
    public class DataServiceStub : RawDataServiceStubImpl
    {
        #region Nested types

        /// <summary>A client's realtime stub; forgets itself in the client when the stub manager disposes it.</summary>
        private sealed class ClientRealtimeStub : RawRealtimeServiceStubImpl
        {
            private readonly DesktopClient client;

            public ClientRealtimeStub(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy,
                CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, DesktopClient client)
                : base(bus, remoteCoreProxy, stubServices, stubId, client.Realtime)
            {
                this.client = client;
            }

            protected override void Dispose(bool disposing)
            {
                lock (client)
                    if (client.RealtimeStubId == StubId)
                        client.RealtimeStubId = null;
                base.Dispose(disposing);
            }
        }

        /// <summary>A client's chain stub; forgets itself in the client when the stub manager disposes it.</summary>
        private sealed class ClientChainStub : RawChainServiceStubImpl
        {
            private readonly DesktopClient client;

            public ClientChainStub(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy,
                CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, DesktopClient client)
                : base(bus, remoteCoreProxy, stubServices, stubId, client.Chain)
            {
                this.client = client;
            }

            protected override void Dispose(bool disposing)
            {
                lock (client)
                    if (client.ChainStubId == StubId)
                        client.ChainStubId = null;
                base.Dispose(disposing);
            }
        }

        #endregion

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
            var client = udapService.GetClient(clientCookie);
            lock (client)
            {
                if (client.RealtimeStubId != null)
                {
                    StubLocalInfraServices.IncrementStubUsageCount(client.RealtimeStubId);
                    return client.RealtimeStubId;
                }
                var stubId = GenerateUniqueStubId("IRawRealtimeService");
                new ClientRealtimeStub(Bus, ProxyRemoteInfraServices, StubLocalInfraServices, stubId, client);
                return client.RealtimeStubId = stubId;
            }
        }

        /// <summary>The stub id of the client's chain service.</summary>
        public override string GetStubIdFor_GetRawChainService(string clientCookie)
        {
            var client = udapService.GetClient(clientCookie);
            lock (client)
            {
                if (client.ChainStubId != null)
                {
                    StubLocalInfraServices.IncrementStubUsageCount(client.ChainStubId);
                    return client.ChainStubId;
                }
                var stubId = GenerateUniqueStubId("IRawChainService");
                new ClientChainStub(Bus, ProxyRemoteInfraServices, StubLocalInfraServices, stubId, client);
                return client.ChainStubId = stubId;
            }
        }

        #endregion
    }
}
