namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Describes an error of a chain request or subscription.
    /// </summary>
    public class ChainError : Common.Error<ChainErrorType>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ChainError" /> class.
        /// </summary>
        /// <param name="type">The type of the error.</param>
        /// <param name="message">The error message.</param>
        public ChainError(ChainErrorType type, string message)
            : base(type, message)
        {
        }
    }
}
