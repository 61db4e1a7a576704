namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class RawRealtimeStatus {

        /// <summary>
        ///  Constructor
        /// </summary>
        public RawRealtimeStatus() {
            this.Item = "";
            this.StatusCode = 0;
            this.StatusText = "";
        }

        /// <summary>
        /// Item name
        /// </summary>
        public string Item { get; set; }

        /// <summary>
        /// StatusCode 
        /// </summary>
        public int StatusCode { get; set; }

        /// <summary>
        /// StatusText 
        /// </summary>
        public string StatusText { get; set; }

        /// <summary>
        /// Status 
        /// </summary>
        public ItemStatus Status {
            get {
                return (ItemStatus)StatusCode;
            }
        }

    /* This file was generated. Do not edit. */
    }
}
