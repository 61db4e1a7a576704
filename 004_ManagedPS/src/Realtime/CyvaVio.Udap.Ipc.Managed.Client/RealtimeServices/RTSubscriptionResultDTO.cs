/*
 * Protobuf-net contract for a subscription outcome (an id, an error flag and a message), copied
 * field for field to and from RTSubscriptionResult.
 */
using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    class RTSubscriptionResultDTO
    {
        /// <summary>
        /// Tags 1 to 3 fix the serialized layout; changing them breaks reading of data written with
        /// the current numbers.
        /// </summary>
        [ProtoMember(1)]
        internal int SubscriptionId
        {
            get;
            set;
        }

        [ProtoMember(2)]
        internal bool IsError
        {
            get;
            set;
        }

        [ProtoMember(3)]
        internal string Message
        {
            get;
            set;
        }

        /// <summary>
        /// Plain copies with no casts, since all three values have the same types as on the API
        /// object.
        /// </summary>
        internal RTSubscriptionResult ConvertToAPIObject()
        {
            return new RTSubscriptionResult
            {
                SubscriptionId  = this.SubscriptionId,
                IsError = this.IsError,
                Message = this.Message,
            };
        }

        internal static RTSubscriptionResultDTO CreateDTOObjectFromAPIObject(RTSubscriptionResult toBeCopied)
        {
            return new RTSubscriptionResultDTO
                       {
                           SubscriptionId = toBeCopied.SubscriptionId,
                           IsError = toBeCopied.IsError,
                           Message = toBeCopied.Message,
                       };
        }
    };
}
