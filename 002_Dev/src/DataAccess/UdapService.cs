/*
 * Wraps a lazily created UDAP IPC proxy and also serves as its callback target for service-state
 * changes and HTTP responses. Initialize creates the proxy when UDAP is running, initializes the
 * connection, then creates the remoting stub. AddClient, GetServiceState and RemoveClient each
 * wrap the proxy task with a timeout, pass its outcome to a TaskCompletionSource, and turn a
 * TimeoutException into a DataServicesException. State callbacks update a per-service cache and
 * raise DataServicesStateChanged or ServiceInformationChanged. WebRequest stores a response
 * handler under a fresh GUID, registers the HTTP listener before the first request is sent, and
 * OnResponseReceived removes and invokes the matching handler.
 */
using System.Globalization;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    /// Implements both raw callback interfaces because the instance passes itself to AddClient and
    /// SetHttpRequestListener, so the proxy calls back into OnUdapStateChanged,
    /// OnDataServiceStateChanged, IsAlive and OnResponseReceived.
    /// </summary>
    internal sealed class UdapService
        : CyvaVio.Eikon.Ipc.Stubs.IRawUdapServiceCallback
        , CyvaVio.Eikon.Ipc.Stubs.IRawHttpRequestCallback
        , IUdapService
    {
        private static readonly global::Common.Logging.ILog Logger = global::Common.Logging.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so listener attachment is serialized across every UdapService instance, even
        /// though the attached flag belongs to each instance.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Latest ServiceStateResult per DataService, written by OnDataServiceStateChanged (later
        /// results for the same service overwrite earlier ones) and emptied by Dispose.
        /// </summary>
        private readonly global::System.Collections.Generic.IDictionary<CyvaVio.Eikon.Ipc.DataService, CyvaVio.Eikon.Ipc.ServiceStateResult> servicesInformationCache;
        /// <summary>
        /// Maps a request id to the caller's response handler. Both the response path and the error
        /// path remove the entry with TryRemove before invoking the handler, so a handler runs at
        /// most once.
        /// </summary>
        private readonly global::System.Collections.Concurrent.ConcurrentDictionary<string, global::System.Action<CyvaVio.Desktop.SDK.DataAccess.WebServices.WebResponse>> pendingRequests = new global::System.Collections.Concurrent.ConcurrentDictionary<string, global::System.Action<CyvaVio.Desktop.SDK.DataAccess.WebServices.WebResponse>>();
        
        private readonly IConnection connection;

        private bool isDisposed;
        /// <summary>
        /// Becomes true only after SetHttpRequestListener completes without fault, cancellation or
        /// error result; until then each WebRequest goes through the locked attach path.
        /// </summary>
        private bool isHttpResponseListenerAttached;

        /// <summary>
        /// Lazy so that no proxy exists until Value is first read; Dispose relies on IsValueCreated
        /// to skip tearing down a proxy that was never created.
        /// </summary>
        private readonly global::System.Lazy<CyvaVio.Eikon.Ipc.IRawUdapService> rawUdapService;
        private readonly global::System.Lazy<CyvaVio.Eikon.Ipc.Infra.Stubs.RemotingServicesStubImpl> remotingServicesStub;

        public event global::System.EventHandler<CyvaVio.Desktop.SDK.DataAccess.DataServicesStateChangedEventArgs> DataServicesStateChanged;

        public event global::System.EventHandler<CyvaVio.Desktop.SDK.DataAccess.ServiceInformationChangedEventArgs> ServiceInformationChanged;
        
        public UdapService(IConnection connection, global::System.Lazy<CyvaVio.Eikon.Ipc.IRawUdapService> rawUdapService, global::System.Lazy<CyvaVio.Eikon.Ipc.Infra.Stubs.RemotingServicesStubImpl> remotingServicesStub)
        {
            // remotingServicesStub is not checked; a null value fails only when Initialize reads
            // its Value after the connection initializes.
            Udap.Ipc.Managed.Common.Ensure.ArgumentNotNull(connection, "connection");
            Udap.Ipc.Managed.Common.Ensure.ArgumentNotNull(rawUdapService, "rawUdapService");

            this.connection = connection;
            this.rawUdapService = rawUdapService;
            this.remotingServicesStub = remotingServicesStub;
            this.servicesInformationCache = new global::System.Collections.Generic.Dictionary<CyvaVio.Eikon.Ipc.DataService, CyvaVio.Eikon.Ipc.ServiceStateResult>();
        }

        /// <summary>
        /// Holds the last raw state passed to OnUdapStateChanged; it keeps its default value until
        /// the first notification arrives.
        /// </summary>
        public CyvaVio.Eikon.Ipc.UdapServiceState UdapServiceState { get; private set; }

        /// <summary>
        /// The proxy receives this instance as its callback, so registration also wires up the
        /// state notifications. Because only TrySetResult and TrySetException are used, whichever
        /// outcome completes tcs first wins and later attempts are ignored.
        /// </summary>
        public global::System.Threading.Tasks.Task<CyvaVio.Eikon.Ipc.AddClientResult> AddClient(string applicationCode, string clientVersion)
        {
            Logger.Debug(CultureInfo.InvariantCulture, m => m("AddClient({0}, {1}...)", applicationCode, clientVersion));

            var tcs = new global::System.Threading.Tasks.TaskCompletionSource<CyvaVio.Eikon.Ipc.AddClientResult>();

            this.rawUdapService.Value
                .AddClient(applicationCode, clientVersion, this)
                .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Then(timeoutTask => tcs.TrySetResult(timeoutTask.Result), DataAccessTaskScheduler.Instance)
                .Finally(
                    ex =>
                    {
                        // A TimeoutException from TimeoutAfter becomes a DataServicesException
                        // with the timeout as inner exception; any other exception reaches the
                        // caller unchanged.
                        var e = ex is global::System.TimeoutException ? new CyvaVio.Desktop.SDK.DataAccess.Exceptions.DataServicesException("The time allotted for registering application to data services has expired.", ex) : ex;
                        tcs.TrySetException(e);
                    }, 
                    DataAccessTaskScheduler.Instance);

            return tcs.Task;
        }

        /// <summary>
        /// A second call returns at once because isDisposed is set at the end of the first call.
        /// </summary>
        public void Dispose()
        {
            Logger.Debug(CultureInfo.InvariantCulture, m => m("Dispose"));

            if (this.isDisposed)
            {
                return;
            }

            // The connection and the cache are released before the proxy, so they are released
            // even when the proxy was never created.
            this.connection.Dispose();
            this.servicesInformationCache.Clear();

            // Check if the UDA connection was initialized; by calling 'IsValueCreated'
            // This prevent we wait a few seconds before shutting down the application, if called Dispose()
            //      by a console application not calling 'Initialize()' at startup
            if (this.rawUdapService.IsValueCreated)
            {
                // A proxy that does not implement IDisposable is left alone; only the Lazy
                // wrapper's reference to it remains.
                var disposableRawUdapService = this.rawUdapService.Value as global::System.IDisposable;
                if (disposableRawUdapService != null)
                {
                    try
                    {
                        disposableRawUdapService.Dispose();
                    }
                    catch (global::System.Exception)
                    {
                        // Intentionally left blank.
                        // This dirty try-catch helps bypass the issue with requesting a service while Eikon is closing.
                        //      The thrown exception confuses many people when using debugger.
                    }
                }
            }

            this.isDisposed = true;
        }

        /// <summary>
        /// The parameter named serviceState is the DataService being queried. The call follows the
        /// same timeout and completion pattern as AddClient, with its own timeout message.
        /// </summary>
        public global::System.Threading.Tasks.Task<CyvaVio.Eikon.Ipc.ServiceStateResult> GetServiceState(string clientCookie, CyvaVio.Eikon.Ipc.DataService serviceState)
        {
            var tcs = new global::System.Threading.Tasks.TaskCompletionSource<CyvaVio.Eikon.Ipc.ServiceStateResult>();

            this.rawUdapService.Value
                .GetServiceState(clientCookie, serviceState)
                .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Then(timeoutTask => tcs.TrySetResult(timeoutTask.Result), DataAccessTaskScheduler.Instance)
                .Finally(
                    ex =>
                    {
                        var e = ex is global::System.TimeoutException ? new CyvaVio.Desktop.SDK.DataAccess.Exceptions.DataServicesException("The time allotted for retrieving data services state has expired.", ex) : ex;
                        tcs.TrySetException(e);
                    },
                    DataAccessTaskScheduler.Instance);

            return tcs.Task;
        }

        /// <summary>
        /// Reading rawUdapService.Value here forces the proxy into existence before the connection
        /// starts, but only when the connection reports UDAP running. Otherwise creation is
        /// deferred to the first call that needs the proxy.
        /// </summary>
        public global::System.Threading.Tasks.Task Initialize(global::System.Action<IConnectionInformation> connectionCallback)
        {
            // Initialize UDA connection previously to the user connection to avoid races conditions on GetServiceState
            if (connection.IsUdapRunning)
            {
                // Create the UDAP proxy
                // ReSharper disable once UnusedVariable
                var tempRemotingServiceStub = this.rawUdapService.Value;
            }

            // The returned task completes only after the connection initializes and the remoting
            // stub has been created on DataAccessTaskScheduler. A failure in connection
            // initialization therefore surfaces through this task.
            return this.connection.Initialize(connectionCallback)
                       .Then(task =>
                       {
                           // Create the local RemotingServiceStub to populate channel identifier
                           // ReSharper disable once UnusedVariable
                           var tempRemotingServiceStub = this.remotingServicesStub.Value;
                       }, DataAccessTaskScheduler.Instance);
        }

        /// <summary>
        /// Matches the response to its handler by RequestId. A second response with the same id, or
        /// one arriving after the error path already removed the entry, finds nothing and is logged
        /// and dropped.
        /// </summary>
        void CyvaVio.Eikon.Ipc.Stubs.IRawHttpRequestCallback.OnResponseReceived(CyvaVio.Eikon.Ipc.HttpResponsePayload responsePayload)
        {
            if (responsePayload == null)
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("OnResponseReceived(responsePayload) parameter is null."));
                return;
            }

            global::System.Action<CyvaVio.Desktop.SDK.DataAccess.WebServices.WebResponse> handler;
            
            if (this.pendingRequests.TryRemove(responsePayload.RequestId, out handler))
            {
                // The handler runs synchronously on the thread that delivered the callback.
                handler(new CyvaVio.Desktop.SDK.DataAccess.WebServices.WebResponse(responsePayload));
            }
            else
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("HTTP response received for an unknown request id - Response will be lost."));
            }
        }

        /// <summary>
        /// Answers the proxy's liveness probe for this process and always reports true. The public
        /// IsAlive below asks the remote side instead.
        /// </summary>
        bool CyvaVio.Eikon.Ipc.Stubs.IRawUdapServiceCallback.IsAlive()
        {
            Logger.Debug(CultureInfo.InvariantCulture, m => m("IsAlive"));

            return true;
        }

        /// <summary>
        /// Unlike AddClient, no timeout is applied, so the returned task completes only when the
        /// proxy's own task does.
        /// </summary>
        public global::System.Threading.Tasks.Task<bool> IsAlive()
        {
            Logger.Debug(CultureInfo.InvariantCulture, m => m("IsAlive()"));

            return this.rawUdapService.Value.IsAlive();
        }

        /// <summary>
        /// A null notification is logged and ignored without touching the cache.
        /// </summary>
        public void OnDataServiceStateChanged(CyvaVio.Eikon.Ipc.ServiceStateResult serviceState)
        {
            if (serviceState == null)
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("OnDataServiceStateChanged(serviceState) parameter is null."));
                return;
            }

            // Update the services cache
            this.servicesInformationCache[serviceState.Service] = serviceState;

            // Only Up, Down and Closing raise ServiceInformationChanged, and only for Udf or Ewf.
            // For example, Ewf going Down raises a Down ServiceInformation described as "Ewf
            // service is down."; other services are cached silently.
            switch (serviceState.State)
            {
                case CyvaVio.Eikon.Ipc.DataServiceState.Up:
                case CyvaVio.Eikon.Ipc.DataServiceState.Down:
                case CyvaVio.Eikon.Ipc.DataServiceState.Closing:
                    switch (serviceState.Service)
                    {
                        case CyvaVio.Eikon.Ipc.DataService.Udf:
                            {
                                OnServiceInformationChanged(UdapService.ToServiceState(this.servicesInformationCache[CyvaVio.Eikon.Ipc.DataService.Udf]));
                                break;
                            }
                        case CyvaVio.Eikon.Ipc.DataService.Ewf:
                            {
                                OnServiceInformationChanged(UdapService.ToServiceState(this.servicesInformationCache[CyvaVio.Eikon.Ipc.DataService.Ewf]));
                                break;
                            }
                        default:
                            break;
                    }
                    break;
                default:
                    {
                        // Any other state is logged at info level without raising an event.
                        Logger.Info(CultureInfo.InvariantCulture, m => m("{0} service is {1}.", serviceState.Service, serviceState.State));
                        break;
                    }
            }
        }

        /// <summary>
        /// Stores the raw state first, then maps it with Convert to a DataServicesState that
        /// decides which events are raised.
        /// </summary>
        public void OnUdapStateChanged(CyvaVio.Eikon.Ipc.UdapServiceState state)
        {
            this.UdapServiceState = state;

            Logger.Info(CultureInfo.InvariantCulture, m => m("Eikon connection state changed to {0}", this.UdapServiceState));

            // The switch runs on the converted value, so two raw states that convert to the same
            // value produce the same events.
            var convertedState = this.UdapServiceState.Convert();

            switch (convertedState)
            {
                case CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.Error:
                    {
                        this.OnDataServicesStateChanged(CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.Error);
                        Logger.Info(CultureInfo.InvariantCulture, m => m("An error occured during initializing or accessing to data services."));
                        break;
                    }
                case CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.Up:
                    {
                        this.OnDataServicesStateChanged(CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.Up);
                        Logger.Info(CultureInfo.InvariantCulture, m => m("Eikon is running."));
                        break;
                    }
                case CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.Down:
                    {
                        this.OnDataServicesStateChanged(CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.Down);
                        Logger.Info(CultureInfo.InvariantCulture, m => m("Eikon is down. No internet connection or local mode was detected."));
                        break;
                    }
                case CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.LocalMode:
                    {
                        OnDataServicesStateChanged(CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.LocalMode);
                        Logger.Info(CultureInfo.InvariantCulture, m => m("Eikon is running, in local mode way."));
                        break;
                    }
                case CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.EikonClosing:
                    {
                        Logger.Info(CultureInfo.InvariantCulture, m => m("Eikon is shutting down. Reason: Eikon is closing."));
                        // On closing, subscribers get a Closing ServiceInformation before the
                        // EikonClosing state event, the reverse of the log-then-raise order used
                        // by the other cases.
                        OnServiceInformationChanged(new CyvaVio.Desktop.SDK.DataAccess.Common.ServiceInformation(CyvaVio.Desktop.SDK.DataAccess.Common.ServiceState.Closing, "Eikon is closing."));
                        OnDataServicesStateChanged(CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.EikonClosing);
                        break;
                    }
                // None and EikonStarting raise nothing and leave only the stored UdapServiceState
                // updated.
                case CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.None:
                case CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState.EikonStarting:
                    break;
                default:
                    // Any other converted value throws out of the callback into the proxy that
                    // invoked it.
                    throw new global::System.ComponentModel.InvalidEnumArgumentException("state", (int)convertedState, typeof(CyvaVio.Eikon.Ipc.DataServiceState));
            }
        }

        /// <summary>
        /// Uses AsyncVoid as a placeholder result so a generic TaskCompletionSource can back a
        /// non-generic Task. Success discards the proxy's result, and timeouts become a
        /// DataServicesException.
        /// </summary>
        public global::System.Threading.Tasks.Task RemoveClient(string clientCookie)
        {
            Logger.Debug(CultureInfo.InvariantCulture, m => m("RemoveClient({0})", clientCookie));

            var tcs = new global::System.Threading.Tasks.TaskCompletionSource<Udap.Ipc.Managed.Common.TaskExtensions.AsyncVoid>();

            this.rawUdapService.Value
                .RemoveClient(clientCookie)
                .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Then(timeoutTask => tcs.TrySetResult(default(Udap.Ipc.Managed.Common.TaskExtensions.AsyncVoid)), DataAccessTaskScheduler.Instance)
                .Finally(
                    ex =>
                    {
                        var e = ex is global::System.TimeoutException ? new CyvaVio.Desktop.SDK.DataAccess.Exceptions.DataServicesException("The time allotted for unregistering application has expired.", ex) : ex;

                        tcs.TrySetException(e);
                    },
                    DataAccessTaskScheduler.Instance);

            return tcs.Task;
        }

        public void WebRequest(string clientCookie, CyvaVio.Desktop.SDK.DataAccess.WebServices.WebRequest httpRequest, global::System.Action<CyvaVio.Desktop.SDK.DataAccess.WebServices.WebResponse> responseHandler)
        {
            // A new GUID string per call keeps request ids unique, so TryAdd is expected to
            // succeed. If it did not, nothing would be sent and the handler would never run.
            var requestId = global::System.Guid.NewGuid().ToString();

            if (this.pendingRequests.TryAdd(requestId, responseHandler))
            {
                // The payload carries the id so that OnResponseReceived can find this handler when
                // the response arrives through the listener.
                var requestPayload = httpRequest.ToHttpRequestPayload();
                
                requestPayload.RequestId = requestId;

                // The request is sent only once the listener is attached. The task returned by
                // HttpRequest is discarded, because the response arrives through
                // OnResponseReceived.
                this.AttachHttpCallbackListener(clientCookie, () => this.rawUdapService.Value.HttpRequest(clientCookie, requestPayload), errorMessage =>
                {
                    // The responseHandler parameter is reused as the out variable. TryRemove
                    // ensures the 501 error reaches the handler only if no response has already
                    // consumed the entry.
                    if (this.pendingRequests.TryRemove(requestId, out responseHandler))
                    {
                        responseHandler(new CyvaVio.Desktop.SDK.DataAccess.WebServices.WebResponse(501, errorMessage));
                    }
                });
            }
        }

        /// <summary>
        /// Maps one cached result to a ServiceInformation whose description names the service. Any
        /// state other than Up or Closing maps to Down; for example, Udf in Up gives Up with "Udf
        /// service is running."
        /// </summary>
        private static CyvaVio.Desktop.SDK.DataAccess.Common.ServiceInformation ToServiceState(CyvaVio.Eikon.Ipc.ServiceStateResult serviceStateResult)
        {
            if (serviceStateResult == null)
            {
                // The callers in this class pass cache entries written just before the lookup, so
                // this throw is reached only by other callers.
                throw new global::System.ArgumentNullException("serviceStateResult");
            }

            switch (serviceStateResult.State)
            {
                default:
                    {
                        var description = string.Format(CultureInfo.InvariantCulture, "{0} service is down.", serviceStateResult.Service);
                        Logger.Info(CultureInfo.InvariantCulture, m => m(description));

                        return new CyvaVio.Desktop.SDK.DataAccess.Common.ServiceInformation(CyvaVio.Desktop.SDK.DataAccess.Common.ServiceState.Down, description);
                    }
                case CyvaVio.Eikon.Ipc.DataServiceState.Up:
                    {
                        var description = string.Format(CultureInfo.InvariantCulture, "{0} service is running.", serviceStateResult.Service);
                        Logger.Info(CultureInfo.InvariantCulture, m => m(description));

                        return new CyvaVio.Desktop.SDK.DataAccess.Common.ServiceInformation(CyvaVio.Desktop.SDK.DataAccess.Common.ServiceState.Up, description);
                    }
                case CyvaVio.Eikon.Ipc.DataServiceState.Closing:
                    {
                        var description = string.Format(CultureInfo.InvariantCulture, "{0} service is shutting down.", serviceStateResult.Service);
                        Logger.Info(CultureInfo.InvariantCulture, m => m(description));

                        return new CyvaVio.Desktop.SDK.DataAccess.Common.ServiceInformation(CyvaVio.Desktop.SDK.DataAccess.Common.ServiceState.Closing, description);
                    }
            }
        }

        /// <summary>
        /// Sends the request (onAttached) once the listener is known to be attached, or reports a
        /// message through onError. When a new attachment starts, the request waits for the
        /// continuation; otherwise it is sent at the end of the method without the lock.
        /// </summary>
        private void AttachHttpCallbackListener(string clientCookie, global::System.Action onAttached, global::System.Action<string> onError)
        {
            // Attach the HTTP-Callback listener at the first HTTP request
            if (!this.isHttpResponseListenerAttached)
            {
                // Monitor.Enter with a ref flag lets the finally block release the lock only if it
                // was actually acquired.
                var lockTaken = false;

                try
                {
                    global::System.Threading.Monitor.Enter(SyncRoot, ref lockTaken);

                    // Checked again under the lock. The flag is set only inside the continuation,
                    // so requests that arrive before the continuation runs also reach this check.
                    if (!this.isHttpResponseListenerAttached)
                    {
                        // Registers this instance as the HTTP callback under the first requesting
                        // client's cookie.
                        var result = this.rawUdapService.Value.SetHttpRequestListener(clientCookie, this);

                        // The continuation runs on DataAccessTaskScheduler whether the task
                        // faults, is canceled or succeeds. Exactly one of onError or onAttached is
                        // called for the request that started the attachment.
                        result
                            .ContinueWith(
                                t =>
                                {
                                    if (t.IsFaulted)
                                    {
                                        Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while attaching HttpRequestCallback; WebRequest will not be executed."), t.Exception);
                                        onError("An error occured while requesting WebService. Please see logs for details.");
                                    }
                                    else if (t.IsCanceled)
                                    {
                                        Logger.Info(CultureInfo.InvariantCulture, m => m("The HttpRequestCallback attachment has been canceled; WebRequest will not be executed."));
                                        onError("Request to the WebService has been canceled. Please see logs for details.");
                                    }
                                    else if (t.Result.HasError)
                                    {
                                        Logger.Info(CultureInfo.InvariantCulture, m => m("The SetHttpRequestListener operation returned an error; WebRequest will not be executed. Error message: {0}", t.Result.Message));
                                        onError("An error occured while attaching response callback. Please see logs for details.");
                                    }
                                    else
                                    {
                                        // The flag is set before the request is sent, so requests
                                        // arriving from here on skip the locked path.
                                        this.isHttpResponseListenerAttached = true;
                                        onAttached();
                                    }
                                },
                                System.Threading.CancellationToken.None,
                                TaskContinuationOptions.None,
                                DataAccessTaskScheduler.Instance);

                        // Temporize until the request is actually executed with the attached HttpListener
                        return;
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        global::System.Threading.Monitor.Exit(SyncRoot);
                    }
                }
            }

            // Proceed to the request (wo SetHttpRequestListener call)
            onAttached();
        }

        /// <summary>
        /// Copying the delegate to a local before the null check avoids a race with a subscriber
        /// removing itself between the check and the call. Subscribers run synchronously on the
        /// calling thread.
        /// </summary>
        private void OnDataServicesStateChanged(CyvaVio.Desktop.SDK.DataAccess.Common.DataServicesState state)
        {
            var handler = this.DataServicesStateChanged;
            if (handler != null)
            {
                handler(this, new CyvaVio.Desktop.SDK.DataAccess.DataServicesStateChangedEventArgs(state));
            }
        }

        /// <summary>
        /// A null ServiceInformation is dropped silently, as is the event when nobody subscribes.
        /// </summary>
        private void OnServiceInformationChanged(CyvaVio.Desktop.SDK.DataAccess.Common.ServiceInformation serviceInformation)
        {
            var handler = this.ServiceInformationChanged;
            if (handler != null && serviceInformation != null)
            {
                handler(this, new CyvaVio.Desktop.SDK.DataAccess.ServiceInformationChangedEventArgs(serviceInformation));
            }
        }
    }
}
