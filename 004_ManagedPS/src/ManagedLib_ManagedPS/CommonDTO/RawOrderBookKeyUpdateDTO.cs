/*
 * Protobuf form of RawOrderBookKeyUpdate, holding two strings and an update-type enum that are
 * copied field by field into a new object in each direction.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class RawOrderBookKeyUpdateDTO
    {
        [ProtoMember(1)]
        internal string Item { get; set; }
        [ProtoMember(2)]
        internal string Key { get; set; }
        /// <summary>
        /// Mapped to OrderBookKeyUpdateType by numeric cast in both methods, so adding or
        /// renumbering a member on only one of the two enums shifts its meaning.
        /// </summary>
        [ProtoMember(3)]
        internal OrderBookKeyUpdateTypeDTO KeyUpdateType { get; set; }
        internal RawOrderBookKeyUpdate ConvertToAPIObject()
        {
            return new RawOrderBookKeyUpdate
            {
				Item = Item,
				Key = Key,
				KeyUpdateType = (OrderBookKeyUpdateType)KeyUpdateType,
            };
        }
        internal static RawOrderBookKeyUpdateDTO CreateDTOObjectFromAPIObject(RawOrderBookKeyUpdate toBeCopied)
        {
            return new RawOrderBookKeyUpdateDTO
            {
				Item = toBeCopied.Item,
				Key = toBeCopied.Key,
				KeyUpdateType = (OrderBookKeyUpdateTypeDTO)toBeCopied.KeyUpdateType,
            };
         }
   }

}
