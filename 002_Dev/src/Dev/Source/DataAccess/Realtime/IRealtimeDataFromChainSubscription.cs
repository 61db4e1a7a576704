using System;
using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Realtime data via chain subscription interface.
    /// </summary>
    public interface IRealtimeDataFromChainSubscription : IDisposable
    {
        /// <summary>
        ///     Gets the ric of the chain.
        /// </summary>
        string Ric { get; }

        /// <summary>
        ///     Gets the data feed to use.
        /// </summary>
        string Feed { get; }

        /// <summary>
        ///     Gets a value indicating wether a header is required.
        /// </summary>
        bool IncludeHeader { get; }

        /// <summary>
        ///     Gets the fields.
        /// </summary>
        IEnumerable<string> Fields { get; }

        /// <summary>
        ///     Gets a value indicating wether all fields are subscribed to.
        /// </summary>
        bool IsAllFields { get; }

        /// <summary>
        ///     Gets a value indicating wether the subscription is running.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        ///     Gets the time and date mode for the subscription.
        /// </summary>
        TimeAndDateMode TimeAndDateMode { get; }

        #region Operations

        /// <summary>
        ///     Starts the current subscription.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscription" />. </returns>
        IRealtimeDataFromChainSubscription Start();

        /// <summary>
        ///     Stops the current subscription.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataFromChainSubscription" />. </returns>
        IRealtimeDataFromChainSubscription Stop();

        #endregion
    }
}
