/*
 * Fakes for time-series tests. UpUdapService answers every service-state query with Up and
 * completes its connection calls at once. ScriptedTimeSeriesServer records each request the SDK
 * sends and hands it, with its id, to the test's Answer delegate. That delegate can reply through
 * the Callback captured by SetClientListener. Records.Raw builds a record with one TIMESTAMP time
 * field and any given double, integer and string field arrays.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.WebServices;
using CyvaVio.Eikon.Ipc;

namespace Tests.TimeSeries
{
    /// <summary>UDAP side of the SDK: every data service reports Up.</summary>
    internal sealed class UpUdapService : IUdapService
    {
        /// <summary>
        /// Handlers are accepted and dropped, so no state change is ever reported.
        /// </summary>
        public event EventHandler<ServiceInformationChangedEventArgs> ServiceInformationChanged { add { } remove { } }
        public event EventHandler<DataServicesStateChangedEventArgs> DataServicesStateChanged { add { } remove { } }
        /// <summary>
        /// AddClient and WebRequest throw NotSupportedException, so a path that needs them fails
        /// the test.
        /// </summary>
        public Task<AddClientResult> AddClient(string applicationCode, string clientVersion) { throw new NotSupportedException(); }
        public Task<ServiceStateResult> GetServiceState(string clientCookie, DataService service)
        {
            // Echoes the service asked about, with state Up whatever it is.
            return Task.FromResult(new ServiceStateResult { Service = service, State = DataServiceState.Up });
        }
        public Task<bool> IsAlive() { return Task.FromResult(true); }
        public Task Initialize(Action<IConnectionInformation> connectionCallback) { return Task.CompletedTask; }
        public Task RemoveClient(string clientCookie) { return Task.CompletedTask; }
        public void WebRequest(string clientCookie, WebRequest httpRequest, Action<WebResponse> responseHandler) { throw new NotSupportedException(); }
        public void Dispose() { }
    }

    /// <summary>
    /// The time series server as the SDK's proxy sees it: records each request and lets the test answer it through
    /// the callback the SDK attached.
    /// </summary>
    internal sealed class ScriptedTimeSeriesServer : IRawTimeSeriesService
    {
        /// <summary>
        /// Holds request objects, or the markers "feeds" and "cancel", in arrival order; Receive
        /// locks the list before writing it.
        /// </summary>
        public readonly List<object> Requests = new List<object>();
        /// <summary>
        /// Set by SetClientListener and null until the SDK registers, so an Answer that replies
        /// before then has nothing to reply through.
        /// </summary>
        public CyvaVio.Eikon.Ipc.Stubs.IRawTimeSeriesServiceCallback Callback;
        /// <summary>
        /// The default does nothing, leaving every request unanswered until a test replaces it.
        /// </summary>
        public Action<int, object> Answer = (id, request) => { };

        /// <summary>
        /// Records the request first, then runs Answer on the caller's thread before the finished
        /// task is returned; every call reports NoError.
        /// </summary>
        private Task<TSResult> Receive(int requestId, object request)
        {
            lock (Requests) Requests.Add(request);
            Answer(requestId, request);
            return Task.FromResult(TSResult.NoError);
        }

        public Task<TSResult> SetClientListener(string clientCookie, CyvaVio.Eikon.Ipc.Stubs.IRawTimeSeriesServiceCallback serviceCallback)
        {
            Callback = serviceCallback;
            return Task.FromResult(TSResult.NoError);
        }
        /// <summary>
        /// The timeout overloads ignore the timeout and forward to the plain form.
        /// </summary>
        public Task<TSResult> SetClientListener(string c, CyvaVio.Eikon.Ipc.Stubs.IRawTimeSeriesServiceCallback cb, TimeSpan t) { return SetClientListener(c, cb); }
        public Task<TSResult> RemoveClient(string clientCookie) { return Task.FromResult(TSResult.NoError); }
        public Task<TSResult> RemoveClient(string clientCookie, TimeSpan timeout) { return RemoveClient(clientCookie); }
        public Task<TSResult> RequestData(int id, string c, TSDataRequest req, TSTasFilter[] filters) { return Receive(id, req); }
        public Task<TSResult> RequestData(int id, string c, TSDataRequest req, TSTasFilter[] filters, TimeSpan t) { return Receive(id, req); }
        public Task<TSResult> RequestViewList(int id, string c, TSViewListRequest req) { return Receive(id, req); }
        public Task<TSResult> RequestViewList(int id, string c, TSViewListRequest req, TimeSpan t) { return Receive(id, req); }
        public Task<TSResult> RequestAsset(int id, string c, TSAssetRequest req) { return Receive(id, req); }
        public Task<TSResult> RequestAsset(int id, string c, TSAssetRequest req, TimeSpan t) { return Receive(id, req); }
        public Task<TSResult> RequestAssetList(int id, string c, TSAssetListRequest req) { return Receive(id, req); }
        public Task<TSResult> RequestAssetList(int id, string c, TSAssetListRequest req, TimeSpan t) { return Receive(id, req); }
        /// <summary>
        /// Feed and cancel requests carry no request object, so they are recorded as marker strings
        /// a test can tell apart.
        /// </summary>
        public Task<TSResult> RequestFeeds(int id, string c) { return Receive(id, "feeds"); }
        public Task<TSResult> RequestFeeds(int id, string c, TimeSpan t) { return Receive(id, "feeds"); }
        public Task<TSResult> CancelRequest(int id, string c) { return Receive(id, "cancel"); }
        public Task<TSResult> CancelRequest(int id, string c, TimeSpan t) { return Receive(id, "cancel"); }
    }

    internal static class Records
    {
        /// <summary>A raw record as the server sends it: each field in the array of its type.</summary>
        public static TSDataRecord Raw(DateTime timestamp, string[] doubleFields, double[] doubleValues,
                                       string[] intFields = null, int[] intValues = null, string[] stringFields = null, string[] stringValues = null)
        {
            // TimeValues holds the one timestamp; integer and string arrays stay null unless
            // passed.
            return new TSDataRecord
            {
                TimeFields = new[] { "TIMESTAMP" }, TimeValues = new[] { timestamp },
                DoubleFields = doubleFields, DoubleValues = doubleValues,
                IntegerFields = intFields, IntegerValues = intValues,
                StringFields = stringFields, StringValues = stringValues
            };
        }
    }
}
