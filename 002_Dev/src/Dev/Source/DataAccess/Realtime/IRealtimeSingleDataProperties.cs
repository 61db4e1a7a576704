namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Properties of single data request or subscription R once the single field value is out
    /// </summary>
    public interface IRealtimeSingleDataProperties
    {
        /// <summary>
        ///     Gets the ric.
        /// </summary>
        string Ric { get; }
        /// <summary>
        ///     Gets the field.
        /// </summary>
        string Field { get; }
        /// <summary>
        ///     Gets the feed.
        /// </summary>
        string Feed { get; }
    }
}
