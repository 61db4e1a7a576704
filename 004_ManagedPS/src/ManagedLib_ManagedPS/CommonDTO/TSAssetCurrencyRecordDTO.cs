/*
 * Protobuf form of TSAssetCurrencyRecord with nine members. ConvertToAPIObject builds the API
 * record from them, and CreateDTOObjectFromAPIObject does the reverse, copying plain values and
 * casting the one enum. The ProtoMember numbers 1 to 9 define the wire layout, so both ends of the
 * channel must agree on them. A field that is renumbered here no longer matches data written under
 * its old number.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSAssetCurrencyRecordDTO
    {
        [ProtoMember(1)]
        internal string BaseCurrency { get; set; }
        [ProtoMember(2)]
        internal int BaseRelationFraction { get; set; }
        [ProtoMember(3)]
        internal int BaseRelationMultiple { get; set; }
        /// <summary>
        /// Converted by explicit cast on its underlying value; a value outside the enum's declared
        /// members passes through unchanged instead of failing.
        /// </summary>
        [ProtoMember(4)]
        internal TSAssetCurrencyBaseRelationTypeDTO BaseRelationType { get; set; }
        [ProtoMember(5)]
        internal bool IsPrimary { get; set; }
        [ProtoMember(6)]
        internal bool IsQuoted { get; set; }
        [ProtoMember(7)]
        internal string LongName { get; set; }
        [ProtoMember(8)]
        internal string Ric { get; set; }
        [ProtoMember(9)]
        internal string ShortName { get; set; }
        internal TSAssetCurrencyRecord ConvertToAPIObject()
        {
            return new TSAssetCurrencyRecord
            {
				BaseCurrency = BaseCurrency,
				BaseRelationFraction = BaseRelationFraction,
				BaseRelationMultiple = BaseRelationMultiple,
				BaseRelationType = (TSAssetCurrencyBaseRelationType)BaseRelationType,
				IsPrimary = IsPrimary,
				IsQuoted = IsQuoted,
				LongName = LongName,
				Ric = Ric,
				ShortName = ShortName,
            };
        }
        internal static TSAssetCurrencyRecordDTO CreateDTOObjectFromAPIObject(TSAssetCurrencyRecord toBeCopied)
        {
            return new TSAssetCurrencyRecordDTO
            {
				BaseCurrency = toBeCopied.BaseCurrency,
				BaseRelationFraction = toBeCopied.BaseRelationFraction,
				BaseRelationMultiple = toBeCopied.BaseRelationMultiple,
				BaseRelationType = (TSAssetCurrencyBaseRelationTypeDTO)toBeCopied.BaseRelationType,
				IsPrimary = toBeCopied.IsPrimary,
				IsQuoted = toBeCopied.IsQuoted,
				LongName = toBeCopied.LongName,
				Ric = toBeCopied.Ric,
				ShortName = toBeCopied.ShortName,
            };
         }
   }

}
