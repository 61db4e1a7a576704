using System;

namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class RawChainRequestMode {

        /// <summary>
        /// Default constructor
        /// </summary>
        public RawChainRequestMode() {
            IgnoreEmptyElements = false;
            FilteringOrder = FilteringOrderMode.IGNORE_EMPTY_THEN_SKIP;
        }

        /// <summary>
        /// If set to true, the Range Status will only take into account non-empty elements when updating start and end.
        /// </summary>
        public bool IgnoreEmptyElements { get; set; }

        /// <summary>
        /// Defines the elements filtering order (required if IgnoreEmptyElements is set to true).
        /// </summary>
        public FilteringOrderMode FilteringOrder { get; set; }

    /* This file was generated. Do not edit. */
    }
}
