namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Chain Error type enum.
    /// </summary>
    [System.Serializable] public enum ChainErrorType
    {
        #region Values

        /// <summary>
        ///     Unspecified chain error type.
        /// </summary>
        None = 0,

        /// <summary>
        ///     Empty chain
        /// </summary>
        Empty = 1,

        /// <summary>
        ///     Ric is not a chain.
        /// </summary>
        NotAChain = 2,

        /// <summary>
        ///     User has no permissions to open channel.
        /// </summary>
        NoPermission = 3,

        /// <summary>
        ///     Number of allowed opened subscriptions is exceeded.
        /// </summary>
        OpenedSubscriptionLimitExceeded = 4,

        /// <summary>
        ///     Start failed.
        /// </summary>
        StartFailed = 5,

        /// <summary>
        ///     Stop failed.
        /// </summary>
        StopFailed = 6,

        /// <summary>
        ///     The service is indicating that the data is stale.
        /// </summary>
        Stale = 8,

        /// <summary>
        ///     Other error occurred.
        /// </summary>
        Other = 7

        #endregion
    }
}
