// STAND-IN for the desktop application's realtime field values: records built from the fields of desktop-data.json,
// and their deterministic movement in updates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CyvaVio.Eikon.Ipc;
using Newtonsoft.Json.Linq;

namespace DesktopStandIn
{
    /// <summary>
    /// Builds <see cref="RawRealtimeRecord"/>s from the instruments of the data file.
    /// </summary>
    public static class RealtimeFields
    {
        #region Fields

        /// <summary>The price tick by which moving prices change in updates.</summary>
        private const decimal Tick = 0.01m;

        /// <summary>Stable field ids (the usual ones of the realtime field dictionary).</summary>
        private static readonly Dictionary<string, int> FieldIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "TRDPRC_1", 6 }, { "HIGH_1", 12 }, { "LOW_1", 13 }, { "CURRENCY", 15 }, { "TRADE_DATE", 16 },
            { "OPEN_PRC", 19 }, { "BID", 22 }, { "ASK", 25 }, { "BIDSIZE", 30 }, { "ASKSIZE", 31 },
            { "ACVOL_1", 32 }, { "DSPLY_NAME", 3 }
        };

        /// <summary>The fields that change in updates.</summary>
        private static readonly string[] MovingFields = { "BID", "ASK", "TRDPRC_1", "ACVOL_1" };

        #endregion

        #region Public methods

        /// <summary>
        /// The field names of an instrument in the data file (empty for an unknown RIC).
        /// </summary>
        public static IList<string> AllFieldNames(string ric)
        {
            var instrument = DesktopData.FindInstrument(ric);
            return instrument == null
                ? new List<string>()
                : ((JObject)instrument["fields"]).Properties().Select(p => p.Name).ToList();
        }

        /// <summary>
        /// True when the field changes in updates.
        /// </summary>
        public static bool IsMoving(string field)
        {
            return MovingFields.Contains(field, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The record of one field of one known instrument after <paramref name="updateNumber"/> updates
        /// (0 = the value in the file); an unknown field gives Pixl_ValNull.
        /// </summary>
        public static RawRealtimeRecord Record(string ric, string field, int updateNumber)
        {
            var instrument = DesktopData.FindInstrument(ric);
            var fields = instrument == null ? null : (JObject)instrument["fields"];
            JProperty property = fields == null ? null
                : fields.Properties().FirstOrDefault(p => string.Equals(p.Name, field, StringComparison.OrdinalIgnoreCase));

            int fieldId;
            FieldIds.TryGetValue(field, out fieldId);
            var record = new RawRealtimeRecord { Item = ric, FieldName = field, FieldId = fieldId, Type = FieldType.Pixl_ValNull, ValueAlpha = string.Empty };
            if (property == null)
                return record;

            var value = property.Value;
            var step = updateNumber % 5;    // 1, 2, 3, 4, 0, 1, ...: every update changes the moving fields
            switch (value.Type)
            {
                case JTokenType.Float:
                    var price = (decimal)value;
                    if (IsMoving(field))
                        price += Tick * step;
                    record.Type = FieldType.Pixl_ValPrice;
                    record.ValueAlpha = price.ToString(CultureInfo.InvariantCulture);
                    break;
                case JTokenType.Integer:
                    var number = (long)value;
                    if (IsMoving(field))
                        number += 100L * updateNumber;
                    if (number >= int.MinValue && number <= int.MaxValue)
                    {
                        record.Type = FieldType.Pixl_ValInt;
                        record.ValueInt = (int)number;
                    }
                    else
                    {
                        record.Type = FieldType.Pixl_ValInt64;
                    }
                    record.ValueInt64 = number;
                    break;
                default:
                    var text = (string)value;
                    DateTime date;
                    if (DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    {
                        record.Type = FieldType.Pixl_ValDate;
                        record.ValueDate = date;
                        record.ValueInt = 0;
                    }
                    else
                    {
                        record.Type = FieldType.Pixl_ValAlpha;
                        record.ValueAlpha = text;
                    }
                    break;
            }
            return record;
        }

        #endregion
    }
}
