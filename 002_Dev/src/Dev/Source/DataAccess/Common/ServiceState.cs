namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    /// <summary>
    ///     Service state enumeration.
    /// </summary>
    public enum ServiceState
    {
        None = 0,

        /// <summary>
        ///     The service is stopped.
        /// </summary>
        Down,

        /// <summary>
        ///     The service is started.
        /// </summary>
        Up,

        /// <summary>
        ///     The service is closing down.
        /// </summary>
        Closing
    }
}
