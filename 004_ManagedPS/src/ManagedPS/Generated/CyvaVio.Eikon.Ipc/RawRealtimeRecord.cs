using System;

namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class RawRealtimeRecord {

        /// <summary>
        /// Default constructor
        /// </summary>
        public RawRealtimeRecord() {
            this.Item = "";
            this.FieldName = "";
            this.FieldId = 0;
            this.Type = FieldType.None;
            this.ValueInt = 0;
            this.ValueAlpha = "";
            this.ValueFractionWholePart = 0;
            this.ValueFractionNumerator = 0;
            this.ValueFractionDenominator = 0;
            this.ValueInt64 = 0;
        }

        /// <summary>
        /// Item name
        /// </summary>
        public string Item { get; set; }

        /// <summary>
        /// Name of the field
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Field unique number
        /// </summary>
        public int FieldId { get; set; }

        /// <summary>
        /// Type of the field
        /// </summary>
        public FieldType Type { get; set; }

        /// <summary>
        /// Value of the field if type is Int
        /// </summary>
        public int ValueInt { get; set; }

        /// <summary>
        /// Value of the field if type is Alpha(Text)
        /// </summary>
        public string ValueAlpha { get; set; }

        /// <summary>
        /// Whole part of Fraction type
        /// </summary>
        public int ValueFractionWholePart { get; set; }

        /// <summary>
        /// Numerator part of Fraction type 
        /// </summary>
        public int ValueFractionNumerator { get; set; }

        /// <summary>
        /// Denominator part of Fraction type
        /// </summary>
        public int ValueFractionDenominator { get; set; }

        /// <summary>
        /// Value of the field if type is Date
        /// </summary>
        public DateTime ValueDate { get; set; }

        /// <summary>
        /// Whole part of Int64 type
        /// </summary>
        public long ValueInt64 { get; set; }

        /// <summary>
        /// Exact Value of the field if type is Date
        /// </summary>
        public DateTime? RawValueDate { get; set; }
    }

    /* This file was generated. Do not edit. */
}
