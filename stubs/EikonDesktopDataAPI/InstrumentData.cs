// STAND-IN for the instrument data behind the desktop data API COM objects: the instruments of the desktop stand-in's
// data file (stubs/DesktopStandIn/desktop-data.json, copied beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EikonDesktopDataAPIStandIn
{
    /// <summary>
    /// The instruments of desktop-data.json (ric, name, assetClass, exchange, currency, fields...), loaded once.
    /// </summary>
    public static class InstrumentData
    {
        #region Fields

        private static readonly Lazy<JObject[]> instruments = new Lazy<JObject[]>(() =>
            ((JArray)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "desktop-data.json")))["instruments"])
                .Cast<JObject>().ToArray());

        /// <summary>Field names of the API that name a property of the instrument under another name.</summary>
        private static readonly Dictionary<string, string> FieldAliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "TR.CommonName", "name" }
        };

        #endregion

        #region Methods

        /// <summary>All instruments, in file order.</summary>
        public static IEnumerable<JObject> Instruments
        {
            get { return instruments.Value; }
        }

        /// <summary>The instrument with that RIC (case-insensitive), or null.</summary>
        public static JObject Find(string ric)
        {
            return instruments.Value.FirstOrDefault(i => string.Equals((string)i["ric"], ric, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The value of a field of an instrument: an alias (TR.CommonName is the name), a property of the instrument
        /// (ric, name, assetClass, exchange, currency) or one of its fields; null when it has none.
        /// </summary>
        public static object FieldValue(JObject instrument, string field)
        {
            string property;
            if (!FieldAliases.TryGetValue(field, out property))
                property = field;
            JValue token = instrument.GetValue(property, StringComparison.OrdinalIgnoreCase) as JValue;
            JObject fields = instrument["fields"] as JObject;
            if (token == null && fields != null)
                token = fields.GetValue(field, StringComparison.OrdinalIgnoreCase) as JValue;
            return token == null ? null : token.Value;
        }

        /// <summary>True if at least one instrument has the field.</summary>
        public static bool IsKnownField(string field)
        {
            return instruments.Value.Any(i => FieldValue(i, field) != null);
        }

        #endregion
    }
}
