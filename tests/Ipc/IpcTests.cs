/*
 * Tests the IPC layer on a private bus whose name is built from a fresh GUID. The server side
 * exposes "Core" and "RawUdap" stubs, with FakeUdap behind "RawUdap". The client side hosts
 * "ClientCore" for callbacks and calls RawUdap through a proxy. Each test calls the proxy, then
 * watches FakeUdap and FakeCallback. Their blocking collections let the test thread wait, bounded
 * by Wait, for work delivered asynchronously.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.ManagedInfra;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using Xunit;
using RemotingServicesStubImpl = CyvaVio.Eikon.Ipc.Infra.Stubs.RemotingServicesStubImpl;
using Stubs = CyvaVio.Eikon.Ipc.Stubs;

namespace Tests.Ipc
{
    /// <summary>
    /// Both sides of the IPC layer on a bus of their own: a server that hosts "Core" and "RawUdap" as the desktop
    /// does, and a client built as 002's Bootstrapper builds it, each on its own bus connection.
    /// </summary>
    public sealed class IpcTests : IDisposable
    {
        /// <summary>
        /// Bounds every wait in this class, including FakeUdap's IsAlive round trip.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly EikonBus serverBus;
        private readonly EikonBus clientBus;
        private readonly StubManager serverStubs = new StubManager();
        private readonly StubManager clientStubs = new StubManager();
        private readonly FakeUdap udap = new FakeUdap();
        private readonly RawUdapServiceProxyImpl proxy;

        public IpcTests()
        {
            // xUnit builds a new instance for each test, so each test gets buses of its own.
            string busName = "ipc-" + Guid.NewGuid().ToString("N");
            serverBus = new EikonBus(false, busName);
            // The server reaches the client's "ClientCore" through this proxy, and both server
            // stubs are given it to call back.
            var clientCore = new RemotingServicesProxyImpl(serverBus, serverStubs, "ClientCore");
            new RemotingServicesStubImpl(serverBus, clientCore, serverStubs, "Core", serverStubs);
            new Stubs.RawUdapServiceStubImpl(serverBus, clientCore, serverStubs, "RawUdap", udap);

            // The client joins the same bus name. Its ClientCore stub and RawUdap proxy share
            // clientStubs, which hold the callbacks the client hands to the server.
            clientBus = new EikonBus(true, busName);
            var core = new RemotingServicesProxyImpl(clientBus, null, "Core");
            new RemotingServicesStubImpl(clientBus, core, null, "ClientCore", clientStubs);
            proxy = new RawUdapServiceProxyImpl(clientBus, core, clientStubs, "RawUdap");
        }

        public void Dispose()
        {
            // The client side is disposed before the server side.
            clientBus.Dispose();
            serverBus.Dispose();
        }

        [Fact]
        public async Task CallReachesTheStubAndCallbacksReachTheClient()
        {
            var callback = new FakeCallback();

            // The server's AddClient blocks on a two-way callback (IsAlive) before it answers.
            var result = await proxy.AddClient("app", "1.0", callback, Wait);
            // FakeUdap builds the cookie as the app code plus "-cookie" and reports Online because
            // the callback answered IsAlive with true.
            Assert.Equal("app-cookie", result.Cookie);
            Assert.Equal(UdapServiceState.Online, result.State);

            // The server side calls the callback proxy it received, so the state must travel back
            // over the bus to FakeCallback.
            udap.Callbacks.Take().OnUdapStateChanged(UdapServiceState.Closing);
            Assert.True(callback.States.TryTake(out UdapServiceState state, Wait), "no callback arrived");
            Assert.Equal(UdapServiceState.Closing, state);
        }

        [Fact]
        public void OneWayCallArrives()
        {
            // A one-way call returns nothing to await, so the test waits on the queue that
            // FakeUdap fills.
            proxy.HttpRequest("cookie", new HttpRequestPayload { RequestId = "r1", QueryString = "q=1" });

            Assert.True(udap.HttpRequests.TryTake(out HttpRequestPayload payload, Wait), "no request arrived");
            Assert.Equal("r1", payload.RequestId);
            Assert.Equal("q=1", payload.QueryString);
        }

        [Fact]
        public async Task UnansweredCallFailsAfterItsTimeoutAndTheStubServesOn()
        {
            // The implementation throws: the stub logs it and never answers.
            var communication = await Assert.ThrowsAsync<CommunicationException>(() => proxy.GetServiceState("boom", DataService.Realtime, TimeSpan.FromMilliseconds(300)));
            // The timeout sits two levels down: the CommunicationException wraps an exception
            // whose inner exception is the TimeoutException.
            Assert.IsType<TimeoutException>(communication.InnerException.InnerException);

            // A later call on the same proxy still gets its answer.
            var answered = await proxy.GetServiceState("cookie", DataService.Chain, Wait);
            Assert.Equal(DataService.Chain, answered.Service);
            Assert.Equal(DataServiceState.Up, answered.State);
        }

        [Fact]
        public async Task DisposedProxiesReleaseTheStubOnTheOtherSide()
        {
            var callback = new FakeCallback();
            await proxy.AddClient("a", "1", callback, Wait);
            await proxy.AddClient("b", "1", callback, Wait);
            // Both AddClient calls passed the same callback, so the server holds two proxies for
            // one client stub, and that stub's usage count is two.
            var first = (ProxyBase)udap.Callbacks.Take();
            var second = (ProxyBase)udap.Callbacks.Take();
            Assert.Equal(first.StubId, second.StubId);
            Assert.Equal(2, clientStubs.GetStubUsageCount(first.StubId));

            // Each disposed proxy lowers the count on the client side by one. The drop arrives
            // asynchronously, hence the polling.
            first.Dispose();
            Assert.True(SpinWait.SpinUntil(() => clientStubs.GetStubUsageCount(first.StubId) == 1, Wait));
            second.Dispose();
            Assert.True(SpinWait.SpinUntil(() => clientStubs.GetStubUsageCount(first.StubId) == 0, Wait));

            // A root stub is never released.
            serverStubs.OnProxyDestroyed("RawUdap");
            // The count of the root stub stays at one after its proxy is reported destroyed.
            Assert.Equal(1, serverStubs.GetStubUsageCount("RawUdap"));
        }

        private sealed class FakeUdap : Stubs.IRawUdapService
        {
            public readonly BlockingCollection<IRawUdapServiceCallback> Callbacks = new BlockingCollection<IRawUdapServiceCallback>();
            public readonly BlockingCollection<HttpRequestPayload> HttpRequests = new BlockingCollection<HttpRequestPayload>();

            public AddClientResult AddClient(string appCode, string clientVersion, IRawUdapServiceCallback udapServiceCallback)
            {
                // Blocks until the client answers IsAlive; the answer decides between Online and
                // Offline.
                bool alive = udapServiceCallback.IsAlive(Wait).Result;
                Callbacks.Add(udapServiceCallback);
                return new AddClientResult { Cookie = appCode + "-cookie", State = alive ? UdapServiceState.Online : UdapServiceState.Offline };
            }

            public ServiceStateResult GetServiceState(string clientCookie, DataService service)
            {
                // The cookie "boom" makes the call throw, so the stub never answers it; any other
                // cookie gets Up for the requested service.
                if (clientCookie == "boom")
                    throw new InvalidOperationException("boom");
                return new ServiceStateResult { Service = service, State = DataServiceState.Up };
            }

            public void HttpRequest(string clientCookie, HttpRequestPayload requestPayload) => HttpRequests.Add(requestPayload);

            public SetHttpRequestListenerResult SetHttpRequestListener(string clientCookie, IRawHttpRequestCallback rawHttpRequestCallback) => new SetHttpRequestListenerResult();

            public void RemoveClient(string clientCookie)
            {
            }

            public bool IsAlive() => true;
        }

        private sealed class FakeCallback : Stubs.IRawUdapServiceCallback
        {
            public readonly BlockingCollection<UdapServiceState> States = new BlockingCollection<UdapServiceState>();

            public void OnUdapStateChanged(UdapServiceState state) => States.Add(state);

            public void OnDataServiceStateChanged(ServiceStateResult serviceState)
            {
            }

            public bool IsAlive() => true;
        }
    }
}
