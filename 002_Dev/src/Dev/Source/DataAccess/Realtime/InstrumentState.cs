using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Instrument subscription state.
    /// </summary>
    [Serializable] public enum InstrumentState
    {
        #region Values

        /// <summary>
        /// Unspecified state
        /// </summary>
        None = 0,

        /// <summary>
        ///     Pending: waiting for instrument subscription.
        /// </summary>
        Pending,

        /// <summary>
        ///     Ok:  previously subscribed instrument. Provided Subscription state lost but will be recovered.
        /// </summary>
        Ok,

        /// <summary>
        ///     Stale: stale instrument
        ///     The stale state can occur under several circumstances including the websocket being unable to connect,
        ///     losing connectivity with the proxy server (e.g. requesting pressing disconnect) or when authentication
        ///     of the user fails.
        /// </summary>
        Stale,

        /// <summary>
        ///     Closed: closed instrument.
        /// </summary>
        Closed,

        /// <summary>
        ///     Info: Info или Warning message.
        /// </summary>
        Info,

        /// <summary>
        /// Instrument value received with a delay
        /// </summary>
        Delayed,

        /// <summary>
        ///  User has no permissions to subscribe to instrument
        /// </summary>
        NoPermission,

        /// <summary>
        /// Limit for opened subscriptions has been exceed.
        /// </summary>
        OpenedSubscriptionsLimitExceeded

        #endregion
    }
}
