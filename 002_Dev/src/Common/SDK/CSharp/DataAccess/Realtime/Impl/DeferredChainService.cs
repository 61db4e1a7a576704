/*
 * ChainService in deferred mode, whose requests are accepted while the service state is still None
 * as well as when it is Up.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Chain.Impl
{
    using System;
    using Realtime.Impl;
    using Eikon.Ipc;

    internal class DeferredChainService : ChainService
    {
        public DeferredChainService(IUdapService udapService, Lazy<IRawDataService> rawDataService, ISubscriptionWatchdog watchdog) : base(udapService, rawDataService, watchdog, true) {}
    }
}
