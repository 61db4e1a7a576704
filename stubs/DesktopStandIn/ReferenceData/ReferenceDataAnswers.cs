// STAND-IN: the desktop's answers to the SDK's reference-data HTTP requests (symbology on UDF, data tables on
// DataCloud), computed from desktop-data.json; part of the desktop stand-in. The wire format is the one the SDK
// writes down where it builds the requests (002_Dev ReferenceData/SymbologyService.cs, DataTableRequestFactory.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CyvaVio.Eikon.Ipc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProtoBuf;

namespace DesktopStandIn
{
    /// <summary>
    /// Answers one HTTP request payload of the SDK's web request path.
    /// </summary>
    public static class ReferenceDataAnswers
    {
        #region Public Methods

        /// <summary>
        /// The response to <paramref name="request"/> (same RequestId): 200 with the body, or an error status with a message.
        /// </summary>
        public static HttpResponsePayload Answer(HttpRequestPayload request)
        {
            try
            {
                switch (request.Service)
                {
                    case HttpService.Udf:
                        return Reply(request, 200, Symbology((JObject)JObject.Parse(request.Body)["Entity"]["W"]));
                    case HttpService.DataCloud:
                        var body = JObject.Parse(request.Body);
                        var instruments = ((JArray)body["instruments"]).Select(t => (string)t).ToList();
                        var fields = ((JArray)body["fields"]).Select(t => (string)t).ToList();
                        if (instruments.Count == 0 || fields.Count == 0)
                            return Reply(request, 400, "Instruments and fields are required.");
                        return Reply(request, 200, DataTable(instruments, fields, (bool?)body["normalize"] ?? true));
                    default:
                        return Reply(request, 404, "Unknown web service " + request.Service + ".");
                }
            }
            catch (Exception ex) when (ex is JsonException || ex is NullReferenceException || ex is InvalidCastException)
            {
                return Reply(request, 400, "Malformed request: " + ex.Message);
            }
        }

        #endregion

        #region Symbology

        private static readonly Dictionary<string, string> ListNames = new Dictionary<string, string>
        {
            { "RIC", "RICs" }, { "ISIN", "ISINs" }, { "CUSIP", "CUSIPs" }, { "SEDOL", "SEDOLs" }, { "ticker", "tickers" }
        };

        private static string Symbology(JObject where)
        {
            var from = (string)where["from"];
            var mapped = new JArray();
            foreach (var symbol in ((JArray)where["symbols"]).Select(t => (string)t))
            {
                var instrument = FindBy(from, symbol);
                var entry = new JObject { ["symbol"] = symbol };
                if (instrument == null)
                {
                    entry["error"] = "Unknown symbol.";
                }
                else
                {
                    var bestMatch = new JObject();
                    foreach (var to in ((JArray)where["to"]).Select(t => (string)t).Where(ListNames.ContainsKey))
                    {
                        var value = SymbolOf(instrument, to);
                        entry[ListNames[to]] = new JArray(value);
                        bestMatch[to] = value;
                    }
                    entry["bestMatch"] = bestMatch;
                }
                mapped.Add(entry);
            }
            return new JObject { ["mappedSymbols"] = mapped }.ToString(Formatting.None);
        }

        private static JObject FindBy(string type, string symbol)
        {
            return ((JArray)DesktopData.Root["instruments"]).OfType<JObject>()
                .FirstOrDefault(i => string.Equals(SymbolOf(i, type), symbol, StringComparison.OrdinalIgnoreCase));
        }

        private static string SymbolOf(JObject instrument, string type)
        {
            return type == "RIC" ? (string)instrument["ric"] : (string)instrument["symbols"]?[type];
        }

        #endregion

        #region Data table

        // A requested field: its name and its interval parameters (FIELD(Frq=FY;SDate=-3;EDate=0;NbPoints=4)).
        private sealed class Field
        {
            public string Name;
            public Dictionary<string, string> Parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public static Field Parse(string text)
            {
                var open = text.IndexOf('(');
                var field = new Field { Name = open < 0 ? text : text.Substring(0, open) };
                if (open >= 0)
                    foreach (var pair in text.Substring(open + 1).TrimEnd(')').Split(';').Select(p => p.Split('=')).Where(p => p.Length == 2))
                        field.Parameters[pair[0].Trim()] = pair[1].Trim();
                return field;
            }

            public bool HasInterval
            {
                get { return Parameters.ContainsKey("Frq"); }
            }

            /// <summary>The periods asked for, oldest first (the latest one when no interval is given).</summary>
            public List<string> Periods(JObject instrument)
            {
                string frq;
                Parameters.TryGetValue("Frq", out frq);
                var perYear = frq == "FQ" ? 4 : frq == "FS" ? 2 : 1;
                var latest = LatestYear(instrument, Name) * perYear + perYear - 1;
                if (!HasInterval)
                    return new List<string> { Label(latest, 1, "FY") };

                int? start = Index(Parameters, "SDate", latest, perYear), end = Index(Parameters, "EDate", latest, perYear);
                string points;
                var count = Parameters.TryGetValue("NbPoints", out points) ? int.Parse(points, CultureInfo.InvariantCulture) : (int?)null;
                if (!start.HasValue)
                    start = end.HasValue && count.HasValue ? end - count + 1 : end ?? latest;
                if (!end.HasValue)
                    end = count.HasValue ? start + count - 1 : latest;
                return Enumerable.Range(start.Value, Math.Max(0, end.Value - start.Value + 1)).Select(i => Label(i, perYear, frq)).ToList();
            }

            private static int? Index(Dictionary<string, string> parameters, string key, int latest, int perYear)
            {
                string text;
                if (!parameters.TryGetValue(key, out text))
                    return null;
                if (text.StartsWith("-", StringComparison.Ordinal) || text == "0")
                    return latest + int.Parse(text, CultureInfo.InvariantCulture);
                var unitAt = text.IndexOfAny(new[] { 'Q', 'S' });
                return unitAt < 0
                    ? int.Parse(text, CultureInfo.InvariantCulture) * perYear
                    : int.Parse(text.Substring(0, unitAt), CultureInfo.InvariantCulture) * perYear + int.Parse(text.Substring(unitAt + 1), CultureInfo.InvariantCulture) - 1;
            }

            private static string Label(int index, int perYear, string frq)
            {
                var year = index / perYear;
                return perYear == 1 ? (frq == "CY" ? "CY" : "FY") + year : year + (perYear == 4 ? "Q" : "S") + (index % perYear + 1);
            }
        }

        private static int LatestYear(JObject instrument, string field)
        {
            var values = instrument?["fundamentals"]?[field] as JObject;
            var years = values == null ? new List<int>() : values.Properties().Select(p => int.Parse(p.Name.Substring(2), CultureInfo.InvariantCulture)).ToList();
            return years.Count > 0 ? years.Max() : 2023;
        }

        // The value of a field for a period: fundamentals per fiscal year (a quarter or semi-annual gets its share of
        // the year), else the instrument's static field value, else null.
        private static Value Cell(JObject instrument, Field field, string period)
        {
            var yearly = instrument?["fundamentals"]?[field.Name] as JObject;
            if (yearly != null)
            {
                var unitAt = period.IndexOfAny(new[] { 'Q', 'S' });
                var year = unitAt < 0 ? period.Substring(2) : period.Substring(0, unitAt);
                var annual = yearly["FY" + year];
                if (annual == null)
                    return new Value { t = ValueTypeNull };
                var share = unitAt < 0 ? 1 : period[unitAt] == 'Q' ? 4 : 2;
                return new Value { Text = Math.Round((double)annual / share, 2).ToString("R", CultureInfo.InvariantCulture), t = ValueTypeDouble };
            }

            var token = instrument?["fields"]?[field.Name];
            if (token == null || token.Type == JTokenType.Null)
                return new Value { t = ValueTypeNull };
            if (token.Type == JTokenType.Integer)
                return new Value { Text = ((long)token).ToString(CultureInfo.InvariantCulture), t = ValueTypeInt };
            if (token.Type == JTokenType.Float)
                return new Value { Text = ((double)token).ToString("R", CultureInfo.InvariantCulture), t = ValueTypeDouble };
            return new Value { Text = (string)token, t = ValueTypeString };
        }

        // Normalized: one row per instrument and period (a "period" column when an interval was asked), one column per
        // field. Not normalized: one row per instrument, one column per field and period.
        private static string DataTable(List<string> instruments, List<string> fieldTexts, bool normalize)
        {
            var fields = fieldTexts.Select(Field.Parse).ToList();
            var withPeriod = fields.Any(f => f.HasInterval);
            var response = new SelectResponse();
            var header = new Row();
            header.v.Add(Header("instrument", "Instrument"));
            response.r.Add(header);

            foreach (var ric in instruments)
            {
                var instrument = DesktopData.FindInstrument(ric);
                var periods = fields.ToDictionary(f => f, f => f.Periods(instrument));
                if (normalize)
                {
                    foreach (var period in withPeriod ? periods.Values.SelectMany(p => p).Distinct().ToList() : new List<string> { null })
                    {
                        var row = new Row();
                        row.v.Add(new Value { Text = ric, t = ValueTypeString });
                        if (withPeriod)
                            row.v.Add(new Value { Text = period, t = ValueTypeString });
                        row.v.AddRange(fields.Select(f => period == null ? Cell(instrument, f, periods[f][0]) : periods[f].Contains(period) ? Cell(instrument, f, period) : new Value { t = ValueTypeNull }));
                        response.r.Add(row);
                    }
                }
                else
                {
                    var row = new Row();
                    row.v.Add(new Value { Text = ric, t = ValueTypeString });
                    row.v.AddRange(fields.SelectMany(f => periods[f].Select(p => Cell(instrument, f, p))));
                    response.r.Add(row);
                }
            }

            // Headers follow the first instrument's columns.
            var first = DesktopData.FindInstrument(instruments[0]);
            if (normalize)
            {
                if (withPeriod)
                    header.v.Add(Header("period", "Period"));
                header.v.AddRange(fields.Select(f => Header(f.Name, f.Name)));
            }
            else
            {
                header.v.AddRange(fields.SelectMany(f => f.Periods(first).Select(p => Header(f.Name + "." + p, f.Name + " " + p))));
            }

            response.rows = response.r.Count - 1;
            response.cols = header.v.Count;
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, response);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        private static Value Header(string reference, string label)
        {
            return new Value { Text = label, r = reference, h = true, t = ValueTypeString };
        }

        #endregion

        #region Wire contracts (the server's copy of DataCloud's selectResponse, row and value)

        private const int ValueTypeNull = 0, ValueTypeInt = 1, ValueTypeDouble = 2, ValueTypeString = 4;

        [ProtoContract(Name = "selectResponse")]
        private sealed class SelectResponse
        {
            [ProtoMember(1, Name = "r")] public List<Row> r = new List<Row>();
            [ProtoMember(3, Name = "rows")] public int rows;
            [ProtoMember(4, Name = "cols")] public int cols;
        }

        [ProtoContract(Name = "row")]
        private sealed class Row
        {
            [ProtoMember(1, Name = "v")] public List<Value> v = new List<Value>();
        }

        [ProtoContract(Name = "value")]
        private sealed class Value
        {
            [ProtoMember(1, Name = "Value")] public string Text;
            // Always written: the client's default for an absent type is "s".
            [ProtoMember(2, Name = "t", IsRequired = true)] public int t;
            [ProtoMember(3, Name = "h")] public bool h;
            [ProtoMember(7, Name = "r")] public string r;
        }

        #endregion

        private static HttpResponsePayload Reply(HttpRequestPayload request, int status, string body)
        {
            return new HttpResponsePayload { RequestId = request.RequestId, HttpStatus = status, Body = body, AdditionalKeys = new string[0], AdditionalValues = new string[0] };
        }
    }
}
