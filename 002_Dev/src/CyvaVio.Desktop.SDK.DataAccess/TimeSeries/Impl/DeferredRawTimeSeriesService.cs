/*
 * Implements IRawTimeSeriesService by handing every call to Enqueue from DeferredService as a
 * delegate that receives the real service and a cookie. In TimeSeriesDataService, TrySetService
 * supplies that pair once the client listener is registered, and TrySetException is called if
 * registration fails. Callers can therefore hold this object and issue requests before the
 * underlying service is ready. Each returned task comes from Enqueue rather than straight from the
 * wrapped call.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    using System.Threading.Tasks;
    using Common;
    using Eikon.Ipc;
    using IRawTimeSeriesService = Eikon.Ipc.IRawTimeSeriesService;
    using IRawTimeSeriesServiceCallback = Eikon.Ipc.Stubs.IRawTimeSeriesServiceCallback;

    /// <summary>
    /// Exposed to callers as TimeSeriesDataService.Proxy; the raw service reaches it only through
    /// the enqueued delegates.
    /// </summary>
    internal class DeferredRawTimeSeriesService : DeferredService<IRawTimeSeriesService>, IRawTimeSeriesService
    {
        public Task<TSResult> SetClientListener(string clientCookie, IRawTimeSeriesServiceCallback serviceCallback)
        {
            // The clientCookie argument is not used here: every delegate forwards the cookie that
            // Enqueue passes in, and TimeSeriesDataService sets that cookie from its own
            // ClientCookie.
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.SetClientListener(cookie, serviceCallback));
        }

        /// <summary>
        /// Each timeout overload has the same shape as its plain twin and forwards the TimeSpan
        /// unchanged to the wrapped call.
        /// </summary>
        public Task<TSResult> SetClientListener(string clientCookie, IRawTimeSeriesServiceCallback serviceCallback, System.TimeSpan timeout)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.SetClientListener(cookie, serviceCallback, timeout));
        }

        public Task<TSResult> RemoveClient(string clientCookie)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RemoveClient(cookie));
        }

        public Task<TSResult> RemoveClient(string clientCookie, System.TimeSpan timeout)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RemoveClient(cookie, timeout));
        }

        public Task<TSResult> RequestData(int requestId, string clientCookie, TSDataRequest request, TSTasFilter[] filters)
        {
            // The lambda captures requestId, request and filters as they are at this call, and
            // these values reach the wrapped service whenever Enqueue runs the delegate. Only the
            // filters array reference is captured, so any change to its elements made before then
            // is seen.
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RequestData(requestId, cookie, request, filters));
        }

        public Task<TSResult> RequestData(int requestId, string clientCookie, TSDataRequest req, TSTasFilter[] filters, System.TimeSpan timeout)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RequestData(requestId, cookie, req, filters, timeout));
        }

        public Task<TSResult> RequestViewList(int requestId, string clientCookie, TSViewListRequest request)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RequestViewList(requestId, cookie, request));
        }

        public Task<TSResult> RequestViewList(int requestId, string clientCookie, TSViewListRequest req, System.TimeSpan timeout)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RequestViewList(requestId, cookie, req, timeout));
        }

        public Task<TSResult> RequestAsset(int requestId, string clientCookie, TSAssetRequest request)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RequestAsset(requestId, cookie, request));
        }

        public Task<TSResult> RequestAsset(int requestId, string clientCookie, TSAssetRequest req, System.TimeSpan timeout)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RequestAsset(requestId, cookie, req, timeout));
        }

        public Task<TSResult> RequestAssetList(int requestId, string clientCookie, TSAssetListRequest request)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RequestAssetList(requestId, cookie, request));
        }

        public Task<TSResult> RequestAssetList(int requestId, string clientCookie, TSAssetListRequest req, System.TimeSpan timeout)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RequestAssetList(requestId, cookie, req, timeout));
        }

        public Task<TSResult> RequestFeeds(int requestId, string clientCookie)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RequestFeeds(requestId, cookie));
        }

        public Task<TSResult> RequestFeeds(int requestId, string clientCookie, System.TimeSpan timeout)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.RequestFeeds(requestId, cookie, timeout));
        }

        /// <summary>
        /// Cancellation goes through the same Enqueue path as the request it targets and carries
        /// the same requestId.
        /// </summary>
        public Task<TSResult> CancelRequest(int requestId, string clientCookie)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.CancelRequest(requestId, cookie));
        }

        public Task<TSResult> CancelRequest(int requestId, string clientCookie, System.TimeSpan timeout)
        {
            return this.Enqueue((timeSeriesService, cookie) => timeSeriesService.CancelRequest(requestId, cookie, timeout));
        }
    }
}
