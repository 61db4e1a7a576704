namespace CyvaVio.Desktop.SDK.DataAccess.Realtime {
    public class SingleDataRequestError : Common.Error<SingleDataRequestErrorType> {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Error type</param>
        /// <param name="message">Additional information</param>
        public SingleDataRequestError(SingleDataRequestErrorType type, string message) : base(type, message) {}
    }
}
