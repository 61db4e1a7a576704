/*
 * Declares a disposable contract with a Start call and paired Add and Remove calls for chain,
 * realtime and time-series subscription references, each passing the raw service involved.
 */
using System;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    internal interface ISubscriptionWatchdog : IDisposable
    {
        void Start();

        void RemoveChainReference(int subscriptionId, IRawChainService rawChainService);

        void AddChainReference(int subscriptionId, object subscriptionOwner, IRawChainService rawChainService);

        void RemoveRealtimeReference(int subscriptionId, IRawRealtimeService rawRealtimeService);

        void AddRealtimeReference(int subscriptionId, object subscriptionOwner, IRawRealtimeService rawRealtimeService);

        void RemoveTimeSeriesReference(int requestId, string clientCookie, IRawTimeSeriesService rawTimeSeriesService);

        /// <summary>
        /// Time-series references are keyed by request id plus client cookie rather than a
        /// subscription id, and Add also takes the owning object.
        /// </summary>
        void AddTimeSeriesReference(int requestId, string clientCookie, object subscriptionOwner, IRawTimeSeriesService rawTimeSeriesService);
    }
}
