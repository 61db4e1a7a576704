using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     A dictionary of instruments IRIC/RIC, relevant <see cref="IInstrumentUpdates" />.
    /// </summary>
    public interface IRealtimeUpdateDictionary : IDictionary<string, IInstrumentUpdates>
    {
        /// <summary>
        ///     Gets all <see cref="IInstrumentUpdates" />s.
        /// </summary>
        IEnumerable<IInstrumentUpdates> InstrumentUpdates { get; }

        /// <summary>
        ///     Gets a value indicating wether the dictionary holds an image - source not from monitoring.
        /// </summary>
        bool IsImage { get; }
    }
}
