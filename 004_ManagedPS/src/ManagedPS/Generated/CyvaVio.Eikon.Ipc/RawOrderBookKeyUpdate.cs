using System;

namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class RawOrderBookKeyUpdate {

        /// <summary>
        /// Default constructor
        /// </summary>
        public RawOrderBookKeyUpdate() {
            Item = "";
            Key = "";
            KeyUpdateType = OrderBookKeyUpdateType.None;
        }

        /// <summary>
        /// Item nme.
        /// </summary>
        public string Item { get; set; }

        /// <summary>
        /// Id of key in item which is updates.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Type of update happened for the key.
        /// </summary>
        public OrderBookKeyUpdateType KeyUpdateType { get; set; }

    /* This file was generated. Do not edit. */
    }
}
