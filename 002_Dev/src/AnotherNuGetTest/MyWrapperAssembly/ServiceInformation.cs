using System;
using System.Diagnostics;

namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    /// <summary>
    /// Wrapper class containing information about a service.
    /// </summary>
    [DebuggerDisplay("{State} - {Message}")]
    public class ServiceInformation
    {
        private readonly string message;
        private readonly Exception exception;
        private readonly ServiceState state;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceInformation"/> class.
        /// </summary>
        /// <param name="serviceState">State of the service.</param>
        /// <param name="message">The related message.</param>
        public ServiceInformation(ServiceState serviceState, string message)
        {
            state = serviceState;
            this.message = message;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceInformation"/> class.
        /// </summary>
        /// <param name="message">The related message.</param>
        /// <param name="exception">An exception.</param>
        public ServiceInformation(string message, Exception exception)
        {
            state = ServiceState.Down;
            this.message = message;
            this.exception = exception;
        }

        /// <summary>
        /// Gets the state of the service.
        /// </summary>
        /// <value>One of the enumerated <see cref="ServiceState"/> entries.</value>
        public ServiceState State
        {
            get { return this.state; }
        }

        /// <summary>
        /// The message.
        /// </summary>
        public string Message
        {
            get { return this.message; }
        }

        /// <summary>
        /// The exception.
        /// </summary>
        public Exception Exception
        {
            get { return this.exception; }
        }
    }
}
