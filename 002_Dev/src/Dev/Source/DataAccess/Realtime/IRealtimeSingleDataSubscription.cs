using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Interface for realtime single data subscription
    /// </summary>
    public interface IRealtimeSingleDataSubscription : IRealtimeSingleDataProperties, IDisposable
    {
        /// <summary>
        /// Starts the current subscription.
        /// </summary>
        /// <returns> The <see cref="IRealtimeSingleDataSubscription" />. </returns>
        IRealtimeSingleDataSubscription Start();

        /// <summary>
        /// Stops the current subscription.
        /// </summary>
        /// <returns> The <see cref="IRealtimeSingleDataSubscription" />. </returns>
        IRealtimeSingleDataSubscription Stop();
    }
}
