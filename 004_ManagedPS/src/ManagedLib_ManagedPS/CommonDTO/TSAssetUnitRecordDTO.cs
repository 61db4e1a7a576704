/*
 * Protobuf form of TSAssetUnitRecord, holding ints, strings, a double and one enum.
 * ConvertToAPIObject and CreateDTOObjectFromAPIObject copy them both ways, casting the enum by
 * number.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSAssetUnitRecordDTO
    {
        [ProtoMember(1)]
        internal int UnitType { get; set; }
        /// <summary>
        /// Maps to TSAssetUnitCategory through its underlying number, so both enums must declare
        /// the same values.
        /// </summary>
        [ProtoMember(2)]
        internal TSAssetUnitCategoryDTO Category { get; set; }
        [ProtoMember(3)]
        internal string LongName { get; set; }
        [ProtoMember(4)]
        internal string ShortName { get; set; }
        [ProtoMember(5)]
        internal int BaseType { get; set; }
        /// <summary>
        /// Carried as a double without rounding or checks; zero, negative or NaN values pass
        /// through unchanged.
        /// </summary>
        [ProtoMember(6)]
        internal double Conversion { get; set; }
        internal TSAssetUnitRecord ConvertToAPIObject()
        {
            return new TSAssetUnitRecord
            {
				UnitType = UnitType,
				Category = (TSAssetUnitCategory)Category,
				LongName = LongName,
				ShortName = ShortName,
				BaseType = BaseType,
				Conversion = Conversion,
            };
        }
        internal static TSAssetUnitRecordDTO CreateDTOObjectFromAPIObject(TSAssetUnitRecord toBeCopied)
        {
            return new TSAssetUnitRecordDTO
            {
				UnitType = toBeCopied.UnitType,
				Category = (TSAssetUnitCategoryDTO)toBeCopied.Category,
				LongName = toBeCopied.LongName,
				ShortName = toBeCopied.ShortName,
				BaseType = toBeCopied.BaseType,
				Conversion = toBeCopied.Conversion,
            };
         }
   }

}
