namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class RTResult {

        /// <summary>
        /// Constructor
        /// </summary>
        public RTResult() {
            this.IsError = false;
            this.Message = "";
        }

        /// <summary>
        /// True denotes an error situation
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// Error message
        /// </summary>
        public string Message { get; set; }

    /* This file was generated. Do not edit. */
    }
}
