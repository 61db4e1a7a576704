using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Realtime data via chain Error type enum.
    /// </summary>
    [Serializable]
    public enum DataFromChainErrorType
    {
        #region Values

        /// <summary>
        ///     Unspecified chain error type.
        /// </summary>
        None = 0,

        /// <summary>
        ///     Timeout.
        /// </summary>
        Timeout = 1,

        /// <summary>
        ///     Subscribe failed.
        /// </summary>
        SubscribeFailed = 2,

        /// <summary>
        ///     Anusbcribe failed.
        /// </summary>
        UnsubscribeFailed = 3,

        /// <summary>
        ///     Empty chain
        /// </summary>
        Empty = 4,

        /// <summary>
        ///     Ric is not a chain.
        /// </summary>
        NotAChain = 5,

        /// <summary>
        ///     User has no permissions to open channel.
        /// </summary>
        NoPermission = 6,

        /// <summary>
        ///     Number of allowed opened subscriptions is exceeded.
        /// </summary>
        OpenedSubscriptionLimitExceeded = 7,

        /// <summary>
        ///     Start failed.
        /// </summary>
        StartFailed = 8,

        /// <summary>
        ///     Stop failed.
        /// </summary>
        StopFailed = 9,

        /// <summary>
        ///     The service is indicating that the data is stale.
        /// </summary>
        Stale = 11,

        /// <summary>
        ///     Other error occurred.
        /// </summary>
        Other = 10,

        /// <summary>
        ///     Unspecified error.
        /// </summary>
        Unspecified = 12
        #endregion
    }
}
