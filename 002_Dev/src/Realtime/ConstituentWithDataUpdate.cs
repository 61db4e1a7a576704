using System.Collections.Generic;
using System.Linq;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     The update of one chain constituent, with the field values known for it.
    /// </summary>
    public class ConstituentWithDataUpdate
    {
        private readonly ConstituentUpdate update;
        private readonly IEnumerable<FieldUpdate> fieldUpdates;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstituentWithDataUpdate" /> class.
        /// </summary>
        /// <param name="update">The constituent update.</param>
        /// <param name="fieldUpdates">The field values of the constituent (copied).</param>
        public ConstituentWithDataUpdate(ConstituentUpdate update, IEnumerable<FieldUpdate> fieldUpdates)
        {
            this.update = update;
            this.fieldUpdates = (fieldUpdates ?? Enumerable.Empty<FieldUpdate>()).ToList().AsReadOnly();
        }

        /// <summary>
        ///     Gets the RIC of the constituent.
        /// </summary>
        public string Ric
        {
            get { return update.Ric; }
        }

        /// <summary>
        ///     Gets the position of the constituent in the chain.
        /// </summary>
        public int Position
        {
            get { return update.Position; }
        }

        /// <summary>
        ///     Gets how the constituent changed.
        /// </summary>
        public UpdateType UpdateType
        {
            get { return update.UpdateType; }
        }

        /// <summary>
        ///     Gets the field values of the constituent.
        /// </summary>
        public IEnumerable<FieldUpdate> FieldUpdates
        {
            get { return fieldUpdates; }
        }
    }
}
