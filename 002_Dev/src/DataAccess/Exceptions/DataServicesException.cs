using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Exceptions
{
    /// <summary>
    ///     The exception raised by the data services (registration, connection, initialisation).
    /// </summary>
    public class DataServicesException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DataServicesException" /> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DataServicesException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataServicesException" /> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that caused this one.</param>
        public DataServicesException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
