/*
 * Realtime service variant that passes true as the third base constructor argument, alongside the
 * given realtime data and chain services.
 */
namespace CyvaVio.Desktop.SDK.DataAccess
{
    using Realtime;
    using Realtime.Impl;

    internal class DeferredRealtimeService : RealtimeService
    {
        public DeferredRealtimeService(IRealtimeDataService realtimeDataService, IChainService chainService) : base(realtimeDataService, chainService, true) {}
    }
}
