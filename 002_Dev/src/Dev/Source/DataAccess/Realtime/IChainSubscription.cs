namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Chain subscription interface.
    /// </summary>
    public interface IChainSubscription : IChainRequestBase, System.IDisposable
    {
        /// <summary>
        ///     Starts the current subscription.
        /// </summary>
        /// <returns> The <see cref="IChainSubscription" />. </returns>
        IChainSubscription Start();

        /// <summary>
        ///     Stops the current subscription.
        /// </summary>
        /// <returns> The <see cref="IChainSubscription" />. </returns>
        IChainSubscription Stop();
    }
}
