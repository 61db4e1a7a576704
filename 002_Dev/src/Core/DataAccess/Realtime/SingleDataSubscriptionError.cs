/*
 * Public error for single-value subscriptions, pairing a SingleDataSubscriptionErrorType with a
 * message through the generic Error base.
 */
using CyvaVio.Desktop.SDK.DataAccess.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    public class SingleDataSubscriptionError : Error<SingleDataSubscriptionErrorType>
    {
        public SingleDataSubscriptionError(SingleDataSubscriptionErrorType type, string message) : base(type, message)
        {
        }
    }
}
