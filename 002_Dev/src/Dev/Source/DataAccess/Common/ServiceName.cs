namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    /// <summary>
    ///     Service names
    /// </summary>
    public enum ServiceName
    {
        None,

        /// <summary>
        ///     Chain service
        /// </summary>
        Chain,

        /// <summary>
        ///     Realtime service
        /// </summary>
        Realtime,

        /// <summary>
        ///     TimeSeries service
        /// </summary>
        TimeSeries,
    }
}
