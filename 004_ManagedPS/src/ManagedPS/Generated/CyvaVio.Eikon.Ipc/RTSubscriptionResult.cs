namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class RTSubscriptionResult {

        /// <summary>
        /// defaul constructor
        /// </summary>
        public RTSubscriptionResult() {
            this.SubscriptionId = 0;
            this.IsError = false;
            this.Message = "";
        }

        /// <summary>
        /// Subscription id
        /// </summary>
        public int SubscriptionId { get; set; }

        /// <summary>
        /// Denotes the status/error of subscription. true if it is error condition
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// Reason to identify the status/error of subscription.
        /// </summary>
        public string Message { get; set; }

    /* This file was generated. Do not edit. */
    }
}
