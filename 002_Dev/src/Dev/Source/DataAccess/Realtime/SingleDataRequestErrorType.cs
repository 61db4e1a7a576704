using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Single data error type enum.
    /// </summary>
    [Serializable]
    public enum SingleDataRequestErrorType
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
        ///     Unspecified data request error.
        /// </summary>
        Unspecified = 3
        #endregion
    }
}
