namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     Represents the interface for responses from Datacloud Proxy.
    /// </summary>    
    public class Response
    {
        private readonly Error error;

        /// <summary>
        ///     Parametrized constructor.
        /// </summary>
        public Response(int? errorCode, string errorDescription)
        {
            this.error = errorCode.HasValue || !string.IsNullOrEmpty(errorDescription) ? new Error(errorCode, errorDescription) : null;
        }

        public Response()
        {
            this.error = null;
        }

        /// <summary>
        ///     Gets the error flag in the response.
        /// </summary>
        public bool HasError
        {
            get { return this.Error != null; }
        }
        
        /// <summary>
        ///     Gets the error information from the response.
        /// </summary>
        public Error Error
        {
            get { return this.error; }
        }
    }
}
