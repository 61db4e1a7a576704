// STAND-IN for the desktop application's UDAP service (stub id "RawUdap"): registers SDK clients, tells their state
// and the state of its data services, and answers the HTTP requests of ReferenceData.
using System;
using System.Collections.Concurrent;
using Common.Logging;
using CyvaVio.Eikon.Ipc;

namespace DesktopStandIn
{
    /// <summary>
    /// The stand-in's <see cref="CyvaVio.Eikon.Ipc.Stubs.IRawUdapService"/>.
    /// </summary>
    public class UdapService : CyvaVio.Eikon.Ipc.Stubs.IRawUdapService, IDisposable
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly ConcurrentDictionary<string, DesktopClient> clients = new ConcurrentDictionary<string, DesktopClient>();
        private readonly CallbackQueue callbacks = new CallbackQueue("UdapService callbacks");

        #endregion

        #region Public methods

        /// <summary>
        /// The client with that cookie; a cookie that never came through AddClient gets an unregistered client.
        /// </summary>
        /// <param name="clientCookie">The client cookie.</param>
        /// <returns>The client.</returns>
        public DesktopClient GetClient(string clientCookie)
        {
            return clients.GetOrAdd(clientCookie ?? string.Empty, c => new DesktopClient(c, false));
        }

        /// <summary>
        /// Registers a client: a new cookie and state Online (Error for an empty application code), then
        /// OnUdapStateChanged(Online) to its callback.
        /// </summary>
        public AddClientResult AddClient(string appCode, string clientVersion, IRawUdapServiceCallback udapServiceCallback)
        {
            if (string.IsNullOrEmpty(appCode))
            {
                Logger.Info("AddClient refused: no application code.");
                return new AddClientResult { State = UdapServiceState.Error, ErrorMessage = "An application code is required." };
            }

            var client = new DesktopClient(Guid.NewGuid().ToString("N"), true);
            clients[client.Cookie] = client;
            Logger.Info(m => m("Client {0} ({1} {2}) added.", client.Cookie, appCode, clientVersion));

            if (udapServiceCallback != null)
                callbacks.Post(() => udapServiceCallback.OnUdapStateChanged(UdapServiceState.Online));

            return new AddClientResult
            {
                Cookie = client.Cookie,
                State = UdapServiceState.Online,
                ErrorMessage = string.Empty,
                ServiceVersionMajor = 1,
                NativeServiceVersionMajor = 1
            };
        }

        /// <summary>
        /// Forgets a client and drops its subscriptions.
        /// </summary>
        public void RemoveClient(string clientCookie)
        {
            DesktopClient client;
            if (clients.TryRemove(clientCookie ?? string.Empty, out client))
            {
                client.Dispose();
                Logger.Info(m => m("Client {0} removed.", clientCookie));
            }
        }

        /// <summary>Always true.</summary>
        public bool IsAlive()
        {
            return true;
        }

        /// <summary>
        /// Up for every service of a registered client, Down for an unknown cookie.
        /// </summary>
        public ServiceStateResult GetServiceState(string clientCookie, DataService service)
        {
            DesktopClient client;
            var known = clients.TryGetValue(clientCookie ?? string.Empty, out client) && client.IsRegistered;
            return new ServiceStateResult { Service = service, State = known ? DataServiceState.Up : DataServiceState.Down };
        }

        /// <summary>
        /// Answers a ReferenceData request through the client's HTTP listener (one-way: the answer follows).
        /// </summary>
        public void HttpRequest(string clientCookie, HttpRequestPayload requestPayload)
        {
            DesktopClient client;
            if (requestPayload == null || !clients.TryGetValue(clientCookie ?? string.Empty, out client) || client.HttpCallback == null)
            {
                Logger.Warn(m => m("HttpRequest from {0} dropped: no listener.", clientCookie));
                return;
            }

            var listener = client.HttpCallback;
            callbacks.Post(() => listener.OnResponseReceived(ReferenceDataAnswers.Answer(requestPayload)));
        }

        /// <summary>
        /// Stores the client's HTTP listener.
        /// </summary>
        public SetHttpRequestListenerResult SetHttpRequestListener(string clientCookie, IRawHttpRequestCallback rawHttpRequestCallback)
        {
            DesktopClient client;
            if (!clients.TryGetValue(clientCookie ?? string.Empty, out client) || !client.IsRegistered)
                return new SetHttpRequestListenerResult { HasError = true, Message = "Unknown client cookie." };

            client.HttpCallback = rawHttpRequestCallback;
            return new SetHttpRequestListenerResult { HasError = false };
        }

        /// <summary>
        /// Drops every client and stops the callback worker.
        /// </summary>
        public void Dispose()
        {
            foreach (var cookie in clients.Keys)
                RemoveClient(cookie);
            callbacks.Dispose();
        }

        #endregion
    }
}
