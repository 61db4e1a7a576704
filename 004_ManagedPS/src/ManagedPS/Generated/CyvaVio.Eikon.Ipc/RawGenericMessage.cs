namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    /// <summary>
    /// Represents a generic message.
    /// </summary>
    public class RawGenericMessage {

        /// <summary>
        /// Constructor
        /// </summary>
        public RawGenericMessage() {
            MessageName = "";
            Message = "";
            Ric = "";
        }

        /// <summary>
        ///  Name of the generic message which is equal to item name of the subscription request (if Item specified in the GenericRequestParameters).
        /// </summary>
        public string MessageName { get; set; }

        /// <summary>
        /// The whole generic message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Name of the ric for which generic message belongs to
        /// </summary>
        public string Ric { get; set; }

    /* This file was generated. Do not edit. */
    }
}
