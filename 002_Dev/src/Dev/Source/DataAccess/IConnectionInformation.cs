namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     Connection information
    /// </summary>
    public interface IConnectionInformation
    {
        /// <summary>
        ///     Connection state
        /// </summary>
        ConnectionState State { get; }

        /// <summary>
        ///     Connection message, may contain additional information relative to the connection <see cref="State" />.
        /// </summary>
        string Message { get; }
    }

    /// <summary>
    ///     Connection state enum
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        ///     None
        /// </summary>
        None,

        /// <summary>
        ///     Connected
        /// </summary>
        Connected,

        /// <summary>
        ///     Error
        /// </summary>
        Error,

        /// <summary>
        ///     Starting initialization
        /// </summary>
        StartingInitialization,

        /// <summary>
        ///     Launching Eikon
        /// </summary>
        LaunchingEikon,

        /// <summary>
        ///     Requesting connection from initialization
        /// </summary>
        RequestingConnection,
    }
}
