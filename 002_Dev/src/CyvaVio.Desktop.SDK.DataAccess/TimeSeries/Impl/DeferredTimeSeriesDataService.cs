/*
 * A TimeSeriesDataService built with deferred set to true, so EnsureValidState also accepts
 * ServiceState.None and requests can be set up before registration finishes.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    using System;
    using Common;
    using Eikon.Ipc;

    internal class DeferredTimeSeriesDataService : TimeSeriesDataService
    {
        public DeferredTimeSeriesDataService(IUdapService udapService, Lazy<IRawTimeSeriesService> rawTimeSeriesService, ISubscriptionWatchdog watchdog) : base(udapService, rawTimeSeriesService, watchdog, true)
        {
        }
    }
}
