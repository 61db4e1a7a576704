/*
 * Wraps chain and realtime failures in a single DataFromChainError type. The public constructor
 * takes a type and message directly, while the internal ones take a RealtimeDataError or a
 * ChainError, translate its enum value through one of two private Convert overloads and keep its
 * message as is. The translation runs while the base constructor's arguments are evaluated, so an
 * unmapped value throws before any error object exists.
 */
using CyvaVio.Desktop.SDK.DataAccess.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    /// Describes retrieve remote server data errors
    /// </summary>
    public class DataFromChainError : Error<DataFromChainErrorType>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataFromChainError(DataFromChainErrorType type, string message)
            : base(type, message)
        { }

        /// <summary>
        /// Constructor (converting from realtime service error)
        /// </summary>
        internal DataFromChainError(RealtimeDataError rtError)
            : base(Convert(rtError.Type), rtError.Message)
        { }

        /// <summary>
        /// Constructor (converting from retrieval error)
        /// </summary>
        internal DataFromChainError(ChainError chainError)
            : base(Convert(chainError.Type), chainError.Message)
        { }

        /// <summary>
        /// Convert ErrorTypes from ChainError to DataErrorType
        /// </summary>
        private static DataFromChainErrorType Convert(ChainErrorType chainError)
        {
            // Each chain value maps to the target member of the same name; Empty, NotAChain,
            // NoPermission, OpenedSubscriptionLimitExceeded, Other and Stale can only come from
            // this overload.
            switch (chainError)
            {
                case ChainErrorType.None: return DataFromChainErrorType.None;
                case ChainErrorType.Empty: return DataFromChainErrorType.Empty;
                case ChainErrorType.NotAChain: return DataFromChainErrorType.NotAChain;
                case ChainErrorType.NoPermission: return DataFromChainErrorType.NoPermission;
                case ChainErrorType.OpenedSubscriptionLimitExceeded: return DataFromChainErrorType.OpenedSubscriptionLimitExceeded;
                case ChainErrorType.StartFailed: return DataFromChainErrorType.StartFailed;
                case ChainErrorType.StopFailed: return DataFromChainErrorType.StopFailed;
                case ChainErrorType.Other: return DataFromChainErrorType.Other;
                case ChainErrorType.Stale: return DataFromChainErrorType.Stale;
                // A value outside the listed members, such as an integer cast to the enum, throws
                // ArgumentOutOfRangeException, which escapes the ChainError constructor.
                default: throw new System.ArgumentOutOfRangeException("chainError");
            }
        }

        /// <summary>
        /// Convert ErrorTypes from RealtimeErrorType to DataErrorType
        /// </summary>
        private static DataFromChainErrorType Convert(RealtimeErrorType rtError)
        {
            // Timeout, SubscribeFailed, UnsubscribeFailed and Unspecified can only come from a
            // realtime error. None, StartFailed and StopFailed are shared with the chain mapping,
            // so the resulting type no longer tells which source produced them.
            switch (rtError)
            {
                case RealtimeErrorType.None: return DataFromChainErrorType.None;
                case RealtimeErrorType.Timeout: return DataFromChainErrorType.Timeout;
                case RealtimeErrorType.SubscribeFailed: return DataFromChainErrorType.SubscribeFailed;
                case RealtimeErrorType.UnsubscribeFailed: return DataFromChainErrorType.UnsubscribeFailed;
                case RealtimeErrorType.StopFailed: return DataFromChainErrorType.StopFailed;
                case RealtimeErrorType.StartFailed: return DataFromChainErrorType.StartFailed;
                case RealtimeErrorType.Unspecified: return DataFromChainErrorType.Unspecified;
                // An unlisted realtime value throws here in the same way, so the RealtimeDataError
                // constructor fails rather than producing an error object.
                default: throw new System.ArgumentOutOfRangeException("rtError");
            }
        }
    }
}
