namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Chain request interface.
    /// </summary>
    public interface IChainRequest : IChainRequestBase
    {
        /// <summary>
        ///     Cancels the current request.
        /// </summary>
        /// <returns> The <see cref="IChainRequest" />. </returns>
        IChainRequest Cancel();
    }
}
