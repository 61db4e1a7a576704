using System;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    /// <summary>
    /// Concrete implementation of a chain subscription.
    /// </summary>
    internal class ChainSubscription : ChainRequestBase, IChainSubscription
    {
        public ChainSubscription(
            IRawChainService chainService, ISubscriptionWatchdog watchdog,
            String ric, String feed, bool includeHeader,
            Action<ChainChunk> updateAction, Action<ChainError> errorAction)
            : base(chainService, watchdog, ric, feed, includeHeader, updateAction, errorAction)
        {
        }

        /// <summary>
        /// Starts the current <see cref="ChainSubscription"/>.
        /// </summary>
        public IChainSubscription Start()
        {
            if (!IsRunning)
                SubscribeOrResume();
            return this;
        }

        /// <summary>
        /// Stops the current <see cref="ChainSubscription"/> without destroying it.
        /// </summary>
        public IChainSubscription Stop()
        {
            if (IsRunning)
                Pause();
            return this;
        }
    }
}
