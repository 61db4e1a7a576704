using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Realtime data request interface.
    /// </summary>
    public interface IRealtimeDataRequest
    {
        /// <summary>
        ///     Gets the RICs.
        /// </summary>
        IEnumerable<string> Rics { get; }
        /// <summary>
        ///     Gets the fields.
        /// </summary>
        IEnumerable<string> Fields { get; }
        /// <summary>
        ///     Gets a value indicating wether all fields are required.
        /// </summary>
        bool IsAllFields { get; }
        /// <summary>
        ///     Gets the feed.
        /// </summary>
        string Feed { get; }
        /// <summary>
        ///     Gets the time and date mode.
        /// </summary>
        TimeAndDateMode TimeAndDateMode { get; }

        /// <summary>
        ///     Cancels the current request.
        /// </summary>
        /// <returns> <c>true</c> </returns>
        bool Cancel();

        /// <summary>
        ///     Sends the request.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataRequest" />. </returns>
        IRealtimeDataRequest Send();
    }
}
