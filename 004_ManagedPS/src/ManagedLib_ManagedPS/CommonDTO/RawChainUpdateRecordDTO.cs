/*
 * Protobuf form of RawChainUpdateRecord, holding a string, an int and an enum, with one method for
 * each direction of conversion.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class RawChainUpdateRecordDTO
    {
        [ProtoMember(1)]
        internal string Link { get; set; }
        [ProtoMember(2)]
        internal int Position { get; set; }
        /// <summary>
        /// Cast to and from ChangeType by numeric value, so both enums must stay aligned member for
        /// member; tag 3 fixes this field's place on the wire.
        /// </summary>
        [ProtoMember(3)]
        internal ChangeTypeDTO ChangeReason { get; set; }
        internal RawChainUpdateRecord ConvertToAPIObject()
        {
            return new RawChainUpdateRecord
            {
				Link = Link,
				Position = Position,
				ChangeReason = (ChangeType)ChangeReason,
            };
        }
        internal static RawChainUpdateRecordDTO CreateDTOObjectFromAPIObject(RawChainUpdateRecord toBeCopied)
        {
            return new RawChainUpdateRecordDTO
            {
				Link = toBeCopied.Link,
				Position = toBeCopied.Position,
				ChangeReason = (ChangeTypeDTO)toBeCopied.ChangeReason,
            };
         }
   }

}
