/*
 * Protobuf form of RawGenericMessage with three string fields; both conversion methods copy each
 * string reference as it is, so a null field stays null on either side.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class RawGenericMessageDTO
    {
        [ProtoMember(1)]
        internal string MessageName { get; set; }
        [ProtoMember(2)]
        internal string Message { get; set; }
        [ProtoMember(3)]
        internal string Ric { get; set; }
        internal RawGenericMessage ConvertToAPIObject()
        {
            return new RawGenericMessage
            {
				MessageName = MessageName,
				Message = Message,
				Ric = Ric,
            };
        }
        /// <summary>
        /// Throws NullReferenceException when toBeCopied is null, because it reads the argument's
        /// members directly.
        /// </summary>
        internal static RawGenericMessageDTO CreateDTOObjectFromAPIObject(RawGenericMessage toBeCopied)
        {
            return new RawGenericMessageDTO
            {
				MessageName = toBeCopied.MessageName,
				Message = toBeCopied.Message,
				Ric = toBeCopied.Ric,
            };
         }
   }

}
