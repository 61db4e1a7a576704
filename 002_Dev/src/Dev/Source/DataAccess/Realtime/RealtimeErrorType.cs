namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Realtime data error type enum.
    /// </summary>
    [System.Serializable] public enum RealtimeErrorType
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
        ///     AddFieldsFailed.
        /// </summary>
        AddFieldsFailed = 6,

        /// <summary>
        ///     AddRicsFailed.
        /// </summary>
        AddRicsFailed = 7,

        /// <summary>
        ///     RemoveFieldsFailed.
        /// </summary>
        RemoveFieldsFailed = 8,

        /// <summary>
        ///     RemoveRicsFailed.
        /// </summary>
        RemoveRicsFailed = 9,
        /// <summary>
        ///     Unspecified subscription error.
        /// </summary>
        Unspecified = 10,
        /// <summary>
        /// SendGenericMessageFailed.
        /// </summary>
        SendGenericMessageFailed = 11
        #endregion
    }
}
