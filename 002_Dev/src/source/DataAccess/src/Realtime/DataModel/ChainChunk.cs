using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    /// Represents the updates constituting a part of a chain's constituency list.
    /// </summary>
    public class ChainChunk
    {
        private readonly string chainRic;
        private readonly bool isLast;
        private readonly IEnumerable<ConstituentUpdate> updates;

        public ChainChunk(string chainRic, bool isLast, IEnumerable<ConstituentUpdate> updates)
        {
            this.chainRic = chainRic;
            this.isLast = isLast;
            this.updates = updates;
        }

        /// <summary>
        /// The RIC of the chain being updated.
        /// </summary>
        public string ChainRic
        {
            get { return chainRic; }
        }

        /// <summary>
        /// Whether this update chunk is the last in the current update batch.
        /// </summary>
        public bool IsLast
        {
            get { return isLast; }
        }

        /// <summary>
        /// A collection of individual updates - one update for each constituent reported in the batch.
        /// </summary>
        public IEnumerable<ConstituentUpdate> Updates
        {
            get { return updates; }
        }

    }
}
