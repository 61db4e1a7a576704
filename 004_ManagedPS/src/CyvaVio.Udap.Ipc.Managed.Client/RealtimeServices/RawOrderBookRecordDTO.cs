/*
 * Carries one order book field value as a protobuf-net contract and converts it to and from
 * RawOrderBookRecord. A record has a slot for every kind of value (int, text, fraction parts,
 * date, 64-bit int and an optional raw date) beside a FieldTypeDTO type. Both conversion methods
 * copy every slot as it is, whichever type is set, so unused slots travel with their default
 * values. Type crosses by numeric value through an int cast.
 */
#pragma warning disable 1591

using System;
using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    class RawOrderBookRecordDTO
    {
        /// <summary>
        /// Each ProtoMember number is the field's identity in serialized data; changing one stops
        /// older serialized records from reading back into this property.
        /// </summary>
        [ProtoMember(1)]
        internal string Item
        {
            get;
            set;
        }

        [ProtoMember(2)]
        internal string Key
        {
            get;
            set;
        }

        [ProtoMember(3)]
        internal string FieldName
        {
            get;
            set;
        }

        [ProtoMember(4)]
        internal int FieldId
        {
            get;
            set;
        }

        [ProtoMember(5)]
        internal FieldTypeDTO Type
        {
            get;
            set;
        }

        [ProtoMember(6)]
        internal int ValueInt
        {
            get;
            set;
        }

        [ProtoMember(7)]
        internal string ValueAlpha
        {
            get;
            set;
        }

        [ProtoMember(8)]
        internal int ValueFractionWholePart
        {
            get;
            set;
        }

        [ProtoMember(9)]
        internal int ValueFractionNumerator
        {
            get;
            set;
        }

        [ProtoMember(10)]
        internal int ValueFractionDenominator
        {
            get;
            set;
        }

        /// <summary>
        /// This DateTime cannot be null, so when it is never set it reads as DateTime.MinValue.
        /// </summary>
        [ProtoMember(11)]
        internal DateTime ValueDate
        {
            get;
            set;
        }

        [ProtoMember(12)]
        internal long ValueInt64
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike ValueDate this is nullable, so it can hold no value at all; a null here stays
        /// null through both conversions.
        /// </summary>
        [ProtoMember(13)]
        internal DateTime? RawValueDate
        {
            get;
            set;
        }

        /// <summary>
        /// Type is cast through int, so FieldTypeDTO and FieldType must keep matching numbers. An
        /// unmatched number passes through as an unnamed enum value instead of failing.
        /// </summary>
        internal RawOrderBookRecord ConvertToAPIObject()
        {
            return new RawOrderBookRecord
                       {
                           Item = this.Item,
                           Key = this.Key,
                           FieldName = this.FieldName,
                           FieldId = this.FieldId,
                           Type = (FieldType) (int) this.Type,
                           ValueInt = this.ValueInt,
                           ValueAlpha = this.ValueAlpha,
                           ValueFractionWholePart = this.ValueFractionWholePart,
                           ValueFractionNumerator = this.ValueFractionNumerator,
                           ValueFractionDenominator = this.ValueFractionDenominator,
                           ValueDate = this.ValueDate,
                           ValueInt64 = this.ValueInt64,
                           RawValueDate = this.RawValueDate
                       };
        }

        /// <summary>
        /// Copies the same thirteen values back into a new DTO, casting FieldType to FieldTypeDTO
        /// by number.
        /// </summary>
        internal static RawOrderBookRecordDTO CreateDTOObjectFromAPIObject(RawOrderBookRecord toBeCopied)
        {
            return new RawOrderBookRecordDTO
                       {
                           Item = toBeCopied.Item,
                           Key = toBeCopied.Key,
                           FieldName = toBeCopied.FieldName,
                           FieldId = toBeCopied.FieldId,
                           Type = (FieldTypeDTO) (int) toBeCopied.Type,
                           ValueInt = toBeCopied.ValueInt,
                           ValueAlpha = toBeCopied.ValueAlpha,
                           ValueFractionWholePart = toBeCopied.ValueFractionWholePart,
                           ValueFractionNumerator = toBeCopied.ValueFractionNumerator,
                           ValueFractionDenominator = toBeCopied.ValueFractionDenominator,
                           ValueDate = toBeCopied.ValueDate,
                           ValueInt64 = toBeCopied.ValueInt64,
                           RawValueDate = toBeCopied.RawValueDate
                       };
        }
    }
}
