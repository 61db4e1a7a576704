/*
 * Immutable holder for one chunk of chain constituent updates, tagged with the chain RIC and
 * whether it is the last chunk of that chain.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    using System.Collections.Generic;

    public class ChainWithDataChunk
    {
        private readonly string chainRic;
        private readonly bool isLast;
        /// <summary>
        /// Stored as passed, without copying, so enumeration reflects the caller's sequence.
        /// </summary>
        private readonly IEnumerable<ConstituentWithDataUpdate> updates;

        public ChainWithDataChunk(string chainRic, bool isLast, IEnumerable<ConstituentWithDataUpdate> updates)
        {
            this.chainRic = chainRic;
            this.isLast = isLast;
            this.updates = updates;
        }

        public string ChainRic { get { return this.chainRic; } }

        public bool IsLast { get { return this.isLast; } }

        public IEnumerable<ConstituentWithDataUpdate> Updates { get { return this.updates; } }
    }
}
