/*
 * Public value for one field of one instrument, built from a raw realtime record. The base
 * FieldValue receives the record itself. This class adds the instrument state passed in alongside
 * the record, the converted field type, and the record's item and field name, all fixed at
 * construction.
 */
using System;

using CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl;

using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    public class SingleFieldValue : FieldValue
    {
        /// <summary>
        /// Supplied by the caller at construction, not read from the record.
        /// </summary>
        private readonly InstrumentState status;
        private readonly FieldType type;
        private readonly string ric;
        private readonly string field;

        /// <summary>
        /// Gets the ric instrument status.
        /// </summary>
        public InstrumentState Status
        {
            get { return status; }
        }

        /// <summary>
        /// Gets the field type.
        /// </summary>
        public FieldType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Gets the ric instrument.
        /// </summary>
        public string Ric
        {
            get { return ric; }
        }

        /// <summary>
        /// Gets the field name.
        /// </summary>
        public string Field
        {
            get { return this.field; }
        }

        /// <summary>
        /// Internal use only - easy coding of unit tests
        /// </summary>
        public SingleFieldValue(InstrumentState status, int fieldId, string fieldName, string ric, FieldType type, string valueAlpha, DateTime valueDate, int valueFractionDenominator, int valueFractionNumerator, int valueFractionWholePart, int valueInt, long valueInt64) :
            this(new RawRealtimeRecord { FieldId = fieldId, FieldName = fieldName, Item = ric, Type = RealtimeDataHelpers.ToRawFieldType(type), ValueAlpha = valueAlpha, ValueDate = valueDate, ValueFractionDenominator = valueFractionDenominator, ValueFractionNumerator = valueFractionNumerator, ValueFractionWholePart = valueFractionWholePart, ValueInt = valueInt, ValueInt64 = valueInt64 }, status)
        {
        }

        /// <summary>
        /// Both constructors end here; the public one first packs its arguments into a
        /// RawRealtimeRecord, converting type with ToRawFieldType.
        /// </summary>
        internal SingleFieldValue(RawRealtimeRecord rawRealtimeRecord, InstrumentState status)
            : base(rawRealtimeRecord)
        {
            this.status = status;
            // FieldTypeConversion maps the raw type back, so the Type property matches the
            // argument given to the public constructor only where the two conversions agree.
            type = RealtimeDataHelpers.FieldTypeConversion(rawRealtimeRecord.Type);
            // Ric and Field come from the record's Item and FieldName, so a record without them
            // yields their default values.
            ric = rawRealtimeRecord.Item;
            field = rawRealtimeRecord.FieldName;
        }
    }
}
