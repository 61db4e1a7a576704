/*
 * Protobuf form of TSAssetExchangeRecord with three strings under tags 1 to 3, copied unchanged in
 * both directions; it has no enums, so no casts are involved.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSAssetExchangeRecordDTO
    {
        [ProtoMember(1)]
        internal string LongName { get; set; }
        [ProtoMember(2)]
        internal string ShortName { get; set; }
        [ProtoMember(3)]
        internal string Suffix { get; set; }
        internal TSAssetExchangeRecord ConvertToAPIObject()
        {
            return new TSAssetExchangeRecord
            {
				LongName = LongName,
				ShortName = ShortName,
				Suffix = Suffix,
            };
        }
        /// <summary>
        /// A null toBeCopied throws NullReferenceException at the first member read.
        /// </summary>
        internal static TSAssetExchangeRecordDTO CreateDTOObjectFromAPIObject(TSAssetExchangeRecord toBeCopied)
        {
            return new TSAssetExchangeRecordDTO
            {
				LongName = toBeCopied.LongName,
				ShortName = toBeCopied.ShortName,
				Suffix = toBeCopied.Suffix,
            };
         }
   }

}
