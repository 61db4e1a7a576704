namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    /// <summary>
    ///     Represents an error of a given type with a message.
    /// </summary>
    /// <typeparam name="TErrorType">Type of the error.</typeparam>
    public class Error<TErrorType>
        where TErrorType : struct
    {
        private readonly string message;
        private readonly TErrorType type;

        /// <summary>
        ///     Parametrized constructor.
        /// </summary>
        /// <param name="type">Type of the error.</param>
        /// <param name="message">Message of the error.</param>
        public Error(TErrorType type, string message)
        {
            this.type = type;
            this.message = message;
        }

        /// <summary>
        ///     Gets the message of the error.
        /// </summary>
        public string Message
        {
            get { return this.message; }
        }

        /// <summary>
        ///     Gets the type of the error.
        /// </summary>
        public TErrorType Type
        {
            get { return this.type; }
        }
    }
}
