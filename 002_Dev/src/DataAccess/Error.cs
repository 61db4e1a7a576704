using Newtonsoft.Json;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    public class Error
    {
        private readonly int? code;
        private readonly string message;

        public Error(int? code, string message)
        {
            this.code = code;
            this.message = (message ?? string.Empty);
        }

        /// <summary>
        /// An integer error code. Standard HTTP error codes are used to indicate any problem with the data access layer.
        /// </summary>
        public int? Code
        {
            get { return code; }
        }

        /// <summary>
        /// A human readable message explaining the error. May not be available in all cases.
        /// </summary>
        public string Message
        {
            get { return message; }
        }
    }
}
