using System;

namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    /// <summary>
    /// Respresents an update for a data chain
    /// </summary>
    public class RawChainUpdateRecord {

        /// <summary>
        /// Default constructor
        /// </summary>
        public RawChainUpdateRecord() {
            Link = "";
            Position = 0;
            ChangeReason = ChangeType.Removed;
        }

        /// <summary>
        /// Name of the new link.
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// Position of the new link in the chain.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Type of update performed on the link.
        /// </summary>
        public ChangeType ChangeReason { get; set; }

    /* This file was generated. Do not edit. */
    }
}
