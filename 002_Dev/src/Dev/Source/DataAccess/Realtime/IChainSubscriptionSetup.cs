using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Chain subscription setup interface.
    /// </summary>
    public interface IChainSubscriptionSetup
    {
        /// <summary>
        ///     Sets the ric.
        /// </summary>
        /// <param name="ric"> The chain related Ric. </param>
        /// <returns> The <see cref="IChainSubscriptionSetup" />. </returns>
        IChainSubscriptionSetup WithRic(string ric);
        /// <summary>
        ///     Sets the feed.
        /// </summary>
        /// <param name="feed"> The feed. </param>
        /// <returns> The <see cref="IChainSubscriptionSetup" />. </returns>
        IChainSubscriptionSetup WithFeed(string feed);
        /// <summary>
        ///     Sets whether to include the header.
        /// </summary>
        /// <param name="includeHeader"> if set to <c>true</c> the header will be included. </param>
        /// <returns> The <see cref="IChainSubscriptionSetup" />. </returns>
        IChainSubscriptionSetup WithHeader(bool includeHeader);

        /// <summary>
        ///     Executed when data is updated.
        /// </summary>
        /// <param name="chainUpdatedCallback"> The data updated callback. </param>
        /// <returns> The <see cref="IChainSubscriptionSetup" />. </returns>
        IChainSubscriptionSetup OnDataUpdated(Action<ChainChunk> chainUpdatedCallback);

        /// <summary>
        ///     Executed when an error occurs.
        /// </summary>
        /// <param name="chainErrorCallback"> The error callback. </param>
        /// <returns> The <see cref="IChainSubscriptionSetup" />. </returns>
        IChainSubscriptionSetup OnError(Action<ChainError> chainErrorCallback);

        /// <summary>
        ///  Creates the subscription.
        /// </summary>
        /// <returns> The <see cref="IChainSubscription" />. </returns>
        IChainSubscription Create();

        /// <summary>
        ///     Creates and starts the subscription.
        /// </summary>
        /// <returns> The <see cref="IChainSubscription" />. </returns>
        IChainSubscription CreateAndStart();
    }
}
