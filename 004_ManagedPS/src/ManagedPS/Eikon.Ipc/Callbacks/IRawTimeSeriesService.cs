/*
 * Asynchronous contract for time-series requests. A client registers a listener, then issues data,
 * view-list, asset, asset-list and feed requests, each tagged with an integer requestId that the
 * caller supplies. CancelRequest takes the same requestId and cookie pair. Every call also has an
 * overload with a TimeSpan timeout.
 */
using System.Threading.Tasks;
namespace CyvaVio.Eikon.Ipc
{
    public interface IRawTimeSeriesService
    {
        /// <summary>
        /// Every method in this contract takes the same string clientCookie that is registered here
        /// together with the listener.
        /// </summary>
        Task<TSResult> SetClientListener(string clientCookie, Stubs.IRawTimeSeriesServiceCallback serviceCallback);
        Task<TSResult> SetClientListener(string clientCookie, Stubs.IRawTimeSeriesServiceCallback serviceCallback, System.TimeSpan timeout);
        Task<TSResult> RemoveClient(string clientCookie);
        Task<TSResult> RemoveClient(string clientCookie, System.TimeSpan timeout);
        /// <summary>
        /// Only RequestData also takes an array of TSTasFilter values alongside its request.
        /// </summary>
        Task<TSResult> RequestData(int requestId, string clientCookie, TSDataRequest req, TSTasFilter[] filters);
        Task<TSResult> RequestData(int requestId, string clientCookie, TSDataRequest req, TSTasFilter[] filters, System.TimeSpan timeout);
        Task<TSResult> RequestViewList(int requestId, string clientCookie, TSViewListRequest req);
        Task<TSResult> RequestViewList(int requestId, string clientCookie, TSViewListRequest req, System.TimeSpan timeout);
        Task<TSResult> RequestAsset(int requestId, string clientCookie, TSAssetRequest req);
        Task<TSResult> RequestAsset(int requestId, string clientCookie, TSAssetRequest req, System.TimeSpan timeout);
        Task<TSResult> RequestAssetList(int requestId, string clientCookie, TSAssetListRequest req);
        Task<TSResult> RequestAssetList(int requestId, string clientCookie, TSAssetListRequest req, System.TimeSpan timeout);
        Task<TSResult> RequestFeeds(int requestId, string clientCookie);
        Task<TSResult> RequestFeeds(int requestId, string clientCookie, System.TimeSpan timeout);
        /// <summary>
        /// Identifies the request to cancel by the requestId and cookie it was issued with.
        /// </summary>
        Task<TSResult> CancelRequest(int requestId, string clientCookie);
        Task<TSResult> CancelRequest(int requestId, string clientCookie, System.TimeSpan timeout);
    }
}
