using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Data update dictionary type <see cref="FieldUpdate" /> per instrument.
    /// </summary>
    public interface IInstrumentUpdates : IDictionary<string, FieldUpdate>
    {
        /// <summary>
        ///     Gets the ric.
        /// </summary>
        string Ric { get; }
        /// <summary>
        ///     Gets the update field.
        /// </summary>
        IEnumerable<FieldUpdate> FieldUpdates { get; }
        /// <summary>
        ///     Gets the state.
        /// </summary>
        InstrumentState State { get; }
    }
}
