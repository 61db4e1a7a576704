/*
 * Protobuf-net contract for an item's status code and text, converted field for field to and from
 * RawRealtimeStatus.
 */
using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    class RawRealtimeStatusDTO
    {
        [ProtoMember(1)]
        internal string Item
        {
            get;
            set;
        }

        [ProtoMember(2)]
        internal int StatusCode
        {
            get;
            set;
        }

        [ProtoMember(3)]
        internal string StatusText
        {
            get;
            set;
        }

        /// <summary>
        /// StatusCode passes as a plain int with no mapping, so codes reach the API object exactly
        /// as received.
        /// </summary>
        internal RawRealtimeStatus ConvertToAPIObject()
        {
            return new RawRealtimeStatus
            {
                Item = this.Item,
                StatusCode  = this.StatusCode,
                StatusText = this.StatusText,
            };
        }

        /// <summary>
        /// Builds the serializable form from an API status; a null Item or StatusText stays null.
        /// </summary>
        internal static RawRealtimeStatusDTO CreateDTOObjectFromAPIObject(RawRealtimeStatus toBeCopied)
        {
            return new RawRealtimeStatusDTO
                       {
                           Item = toBeCopied.Item,
                           StatusCode = toBeCopied.StatusCode,
                           StatusText = toBeCopied.StatusText,
                       };
        }
    }
}
