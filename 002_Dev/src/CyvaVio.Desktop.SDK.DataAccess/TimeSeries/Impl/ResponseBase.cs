/*
 * Immutable request status made of an error flag, an error category and an optional message, all
 * fixed at construction.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    internal class ResponseBase : IResponseStatus
    {
        private readonly string errorMessage;
        private readonly RequestErrorType errorType;
        private readonly bool hasError;

        /// <summary>
        /// The flag and the error type are stored independently; DataResponse passes false with
        /// RequestErrorType.None for success and true for errors.
        /// </summary>
        public ResponseBase(bool hasError, RequestErrorType requestErrorType, string errorMessage = null)
        {
            this.hasError = hasError;
            this.errorType = requestErrorType;
            this.errorMessage = errorMessage;
        }

        public bool HasError
        {
            get { return this.hasError; }
        }

        public RequestErrorType ErrorType
        {
            get { return this.errorType; }
        }

        public string ErrorMessage
        {
            get { return this.errorMessage; }
        }
    }
}
