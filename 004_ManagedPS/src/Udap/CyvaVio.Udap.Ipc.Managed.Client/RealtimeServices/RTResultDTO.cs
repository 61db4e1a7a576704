/*
 * Protobuf-net contract for a generic error flag and message, copied unchanged to and from
 * RTResult in both directions.
 */
using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    class RTResultDTO
    {
        /// <summary>
        /// Tag numbers define the serialized layout; keep them fixed so both sides read IsError and
        /// Message from the same slots.
        /// </summary>
        [ProtoMember(1)]
        internal bool IsError
        {
            get;
            set;
        }

        [ProtoMember(2)]
        internal string Message
        {
            get;
            set;
        }

        internal RTResult ConvertToAPIObject()
        {
            return new RTResult
            {
                IsError  = this.IsError,
                Message = this.Message,
            };
        }

        internal static RTResultDTO CreateDTOObjectFromAPIObject(RTResult toBeCopied)
        {
            return new RTResultDTO
                       {
                           IsError = toBeCopied.IsError,
                           Message = toBeCopied.Message,
                       };
        }
    };
}
