// STAND-IN for the desktop application's time series service: PLACEHOLDER until the time series stand-in (branch
// standints) replaces this file; it answers every request with an error.
using System;
using CyvaVio.Eikon.Ipc;

namespace DesktopStandIn
{
    /// <summary>
    /// Placeholder <see cref="CyvaVio.Eikon.Ipc.Stubs.IRawTimeSeriesService"/>: every call answers an error.
    /// </summary>
    public class TimeSeriesService : CyvaVio.Eikon.Ipc.Stubs.IRawTimeSeriesService
    {
        private static TSResult NotYet()
        {
            return TSResult.CreateFromError("Time series are not served by the desktop stand-in yet.", null);
        }

        /// <summary>Error.</summary>
        public TSResult SetClientListener(String clientCookie, IRawTimeSeriesServiceCallback serviceCallback) { return NotYet(); }

        /// <summary>Error.</summary>
        public TSResult RemoveClient(String clientCookie) { return NotYet(); }

        /// <summary>Error.</summary>
        public TSResult RequestData(Int32 requestId, String clientCookie, TSDataRequest req, TSTasFilter[] filters) { return NotYet(); }

        /// <summary>Error.</summary>
        public TSResult RequestViewList(Int32 requestId, String clientCookie, TSViewListRequest req) { return NotYet(); }

        /// <summary>Error.</summary>
        public TSResult RequestAsset(Int32 requestId, String clientCookie, TSAssetRequest req) { return NotYet(); }

        /// <summary>Error.</summary>
        public TSResult RequestAssetList(Int32 requestId, String clientCookie, TSAssetListRequest req) { return NotYet(); }

        /// <summary>Error.</summary>
        public TSResult RequestFeeds(Int32 requestId, String clientCookie) { return NotYet(); }

        /// <summary>Error.</summary>
        public TSResult CancelRequest(Int32 requestId, String clientCookie) { return NotYet(); }
    }
}
