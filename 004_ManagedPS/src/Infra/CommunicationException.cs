using System;

namespace CyvaVio.Udap.Ipc.Managed.Common
{
    /// <summary>
    /// Thrown by the proxies when a remote call did not complete: it failed on the wire, timed out or was cancelled.
    /// </summary>
    public class CommunicationException : Exception
    {
        #region Constructors

        /// <summary>Initializes a new instance with a message.</summary>
        public CommunicationException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a new instance with a message and the exception that caused it.</summary>
        public CommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
