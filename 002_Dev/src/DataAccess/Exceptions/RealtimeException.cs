using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Exceptions
{
    /// <summary>
    ///     The exception raised by the Realtime services.
    /// </summary>
    public class RealtimeException : DataServicesException
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="RealtimeException" /> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public RealtimeException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="RealtimeException" /> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that caused this one.</param>
        public RealtimeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
