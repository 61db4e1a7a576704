using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Single data error type enum.
    /// </summary>
    [Serializable]
    public enum SingleDataSubscriptionErrorType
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
        ///     StopFailed.
        /// </summary>
        StopFailed = 4,

        /// <summary>
        ///     StartFailed.
        /// </summary>
        StartFailed = 5,

        /// <summary>
        ///     Unspecified subscription error.
        /// </summary>
        Unspecified = 6
        #endregion
    }
}
