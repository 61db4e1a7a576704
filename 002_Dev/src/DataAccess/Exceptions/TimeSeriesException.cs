using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Exceptions
{
    /// <summary>
    ///     The exception raised by the TimeSeries services.
    /// </summary>
    public class TimeSeriesException : DataServicesException
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="TimeSeriesException" /> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public TimeSeriesException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TimeSeriesException" /> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that caused this one.</param>
        public TimeSeriesException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
