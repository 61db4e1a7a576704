namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Base for chain request.
    /// </summary>
    public interface IChainRequestBase
    {
        /// <summary>
        ///     Gets the ric or symbol.
        /// </summary>
        string Ric { get; }
        /// <summary>
        ///     Gets the feed.
        /// </summary>
        string Feed { get; }
        /// <summary>
        ///     Gets a value indicating wether a header is required.
        /// </summary>
        bool IncludeHeader { get; }
    }
}
