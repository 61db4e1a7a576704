/*
 * Pairs a success or failure status, held by ResponseBase, with a payload of type T.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    internal class DataResponse<T> : ResponseBase
    {
        private readonly T data;

        public DataResponse(T data)
                : base(false, RequestErrorType.None)
        {
            this.data = data;
        }

        /// <summary>
        /// Copies both the status and the payload from another response, so an error response stays
        /// an error.
        /// </summary>
        public DataResponse(DataResponse<T> response) : base(response.HasError, response.ErrorType, response.ErrorMessage)
        {
            this.data = response.Data;
        }

        /// <summary>
        /// Error responses carry no payload, so Data stays default(T), which is null for reference
        /// types.
        /// </summary>
        public DataResponse(RequestErrorType requestErrorType, string errorMessage = null)
                : base(true, requestErrorType, errorMessage)
        {
        }

        public T Data
        {
            get { return this.data; }
        }
    }
}
