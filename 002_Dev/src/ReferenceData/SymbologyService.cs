/*
 * Converts symbols between identifier types. Each call builds a SymbologySearch JSON request,
 * sends it through the web request service, and turns the JSON answer into a SymbolsResponse keyed
 * by each requested symbol. The single-symbol overloads and the overloads without a target type
 * wrap their arguments in arrays and end in the five-argument overload. Each call gets its own
 * CancellationTokenSource, held by the returned SymbolsRequest and checked when the reply arrives.
 * A non-200 status, unreadable JSON and a symbol missing from the answer each become an error, at
 * the response level or per symbol.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess.WebServices;
using CyvaVio.Desktop.SDK.Tools;
using CyvaVio.Udap.Ipc.Managed.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// Converts symbols (RIC, ISIN, CUSIP, SEDOL, ticker) through the UDF "SymbologySearch" web service.
    /// Wire format (the desktop stand-in answers it, stubs/DesktopStandIn/ReferenceData/ReferenceDataAnswers.cs):
    /// <list type="bullet">
    /// <item>request: service <see cref="WebService.Udf"/>, JSON body
    /// <c>{"Entity":{"E":"SymbologySearch","W":{"symbols":["US5949181045"],"from":"ISIN","to":["RIC"],"bestMatchOnly":false}}}</c>
    /// (type names RIC, ISIN, CUSIP, SEDOL, ticker);</item>
    /// <item>response: HTTP status 200 with JSON body
    /// <c>{"mappedSymbols":[{"symbol":"US5949181045","RICs":["MSFT.O"],"ISINs":[],"CUSIPs":[],"SEDOLs":[],"tickers":[],
    /// "bestMatch":{"RIC":"MSFT.O","error":null},"error":null}]}</c>, one entry per requested symbol, "error" set for
    /// a symbol that cannot be converted; any other status is an error whose message is the body.</item>
    /// </list>
    /// </summary>
    internal class SymbologyService : ISymbologyService
    {
        #region Fields

        /// <summary>
        /// Used only to warn when a 200 reply cannot be parsed.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly IWebRequestService webRequestService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbologyService"/> class.
        /// </summary>
        /// <param name="webRequestService">The web request service the requests go through.</param>
        public SymbologyService(IWebRequestService webRequestService)
        {
            // Checked here so a missing service fails at construction rather than inside a later
            // request.
            Ensure.ArgumentNotNull(webRequestService, "webRequestService");
            this.webRequestService = webRequestService;
        }

        #endregion

        #region Public Methods

        /// <summary>Converts a symbol to RICs.</summary>
        public SymbolsRequest RequestSymbols(string symbol, SymbolType fromSymbolType, Action<SymbolsResponse> symbolsResponse)
        {
            // The single symbol is checked here because, once wrapped in a one-element array, the
            // null is no longer the argument the main overload checks.
            Ensure.ArgumentNotNull(symbol, "symbol");
            // Without a target type the conversion is to RIC; for example, an ISIN request sends
            // "to":["RIC"].
            return RequestSymbols(new[] { symbol }, fromSymbolType, new[] { SymbolType.Ric }, symbolsResponse);
        }

        /// <summary>Converts symbols to RICs.</summary>
        public SymbolsRequest RequestSymbols(IEnumerable<string> symbols, SymbolType fromSymbolType, Action<SymbolsResponse> symbolsResponse)
        {
            return RequestSymbols(symbols, fromSymbolType, new[] { SymbolType.Ric }, symbolsResponse);
        }

        /// <summary>Converts a symbol to another type.</summary>
        public SymbolsRequest RequestSymbols(string symbol, SymbolType fromSymbolType, SymbolType toSymbolType, Action<SymbolsResponse> symbolsResponse)
        {
            Ensure.ArgumentNotNull(symbol, "symbol");
            return RequestSymbols(new[] { symbol }, fromSymbolType, new[] { toSymbolType }, symbolsResponse);
        }

        /// <summary>Converts symbols to another type.</summary>
        public SymbolsRequest RequestSymbols(IEnumerable<string> symbols, SymbolType fromSymbolType, SymbolType toSymbolType, Action<SymbolsResponse> symbolsResponse)
        {
            return RequestSymbols(symbols, fromSymbolType, new[] { toSymbolType }, symbolsResponse);
        }

        /// <summary>Converts symbols to other types.</summary>
        public SymbolsRequest RequestSymbols(IEnumerable<string> symbols, SymbolType fromSymbolType, IEnumerable<SymbolType> toSymbolTypes, Action<SymbolsResponse> symbolsResponse)
        {
            Ensure.ArgumentNotNullOrEmpty(symbols, "symbols");
            Ensure.ArgumentNotNullOrEmpty(toSymbolTypes, "toSymbolTypes");
            Ensure.ArgumentNotNull(symbolsResponse, "symbolsResponse");

            // Cancelling this source does not abort the web request; it only stops the user
            // callback when the reply arrives.
            var tokenSource = new CancellationTokenSource();
            // SymbolsRequest copies symbols and target types into lists, so the JSON body and the
            // later key matching both use one snapshot, even if the caller's enumerable changes.
            var request = new SymbolsRequest(symbols, fromSymbolType, toSymbolTypes, tokenSource);

            var where = new JObject
            {
                // The body uses the request's snapshot, not the original enumerable, so the same
                // symbols are sent and later matched.
                ["symbols"] = new JArray(request.Symbols),
                ["from"] = ToName(fromSymbolType),
                ["to"] = new JArray(request.ToSymbolTypes.Select(ToName)),
                ["bestMatchOnly"] = false
            };
            // The search criteria are nested as {"Entity":{"E":"SymbologySearch","W":{...}}}, the
            // shape the UDF service reads.
            var body = new JObject { ["Entity"] = new JObject { ["E"] = "SymbologySearch", ["W"] = where } };

            webRequestService.WebRequest(
                new WebRequest { DataService = WebService.Udf, Body = body.ToString(Formatting.None) },
                response =>
                {
                    // The check runs on the reply path, so a reply that arrives after Cancel is
                    // silently dropped.
                    if (!tokenSource.IsCancellationRequested)
                    {
                        symbolsResponse(ToSymbolsResponse(response, request.Symbols));
                    }
                });

            return request;
        }

        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Reads the answer, keyed by the symbols as they were requested.
        /// </summary>
        internal static SymbolsResponse ToSymbolsResponse(WebResponse response, IEnumerable<string> requestedSymbols)
        {
            // Any status other than 200 becomes an error response carrying that status code, with
            // the raw body as its message.
            if (response.StatusCode != 200)
            {
                return new SymbolsResponse(response.StatusCode, response.Body);
            }

            JArray mapped;
            try
            {
                // A null body is parsed as an empty string, which throws JsonException and is
                // caught. A missing "mappedSymbols" falls back to an empty array, so every symbol
                // then gets the "no conversion" error. A "mappedSymbols" that is not an array
                // throws InvalidCastException.
                mapped = (JArray)JObject.Parse(response.Body ?? string.Empty)["mappedSymbols"] ?? new JArray();
            }
            catch (Exception ex) when (ex is JsonException || ex is InvalidCastException)
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("Unable to read the symbology response."), ex);
                // A null code tells a parse failure apart from an HTTP error, which carries its
                // status code.
                return new SymbolsResponse(null, "Unable to read the symbology response: " + ex.Message);
            }

            var result = new Dictionary<string, Symbols>();
            // Distinct compares case-sensitively while matching ignores case, so requesting
            // "msft.o" and "MSFT.O" gives two keys that both map to the same entry.
            foreach (var requested in requestedSymbols.Distinct())
            {
                // Only object entries are searched, and the first one whose "symbol" matches
                // ignoring case wins; later duplicates are ignored.
                var entry = mapped.OfType<JObject>().FirstOrDefault(e => string.Equals((string)e["symbol"], requested, StringComparison.OrdinalIgnoreCase));
                // A requested symbol absent from the answer still gets a key, with all lists and
                // the best match null and a per-symbol error message.
                result[requested] = entry == null
                    ? new Symbols(null, null, null, null, null, null, "No conversion returned for the symbol.")
                    : ToSymbols(entry);
            }

            return new SymbolsResponse(new ReadOnlyDictionary<string, Symbols>(result));
        }

        private static Symbols ToSymbols(JObject entry)
        {
            // A missing or non-object "bestMatch" gives a null BestMatch; inside it, each absent
            // property casts to a null string.
            var best = entry["bestMatch"] as JObject;
            var bestMatch = best == null
                ? null
                : new BestMatch((string)best["RIC"], (string)best["CUSIP"], (string)best["ISIN"], (string)best["SEDOL"], (string)best["ticker"], (string)best["error"]);

            // The constructor takes the lists in the order RICs, CUSIPs, ISINs, SEDOLs, tickers,
            // then the best match and the entry's error; this is not the order used in the JSON.
            return new Symbols(List(entry, "RICs"), List(entry, "CUSIPs"), List(entry, "ISINs"), List(entry, "SEDOLs"), List(entry, "tickers"), bestMatch, (string)entry["error"]);
        }

        private static IEnumerable<string> List(JObject entry, string name)
        {
            // An absent or non-array property gives null rather than an empty list, so callers can
            // tell "not returned" from "returned empty".
            var array = entry[name] as JArray;
            return array == null ? null : array.Select(t => (string)t).ToList();
        }

        private static string ToName(SymbolType symbolType)
        {
            // Ticker is sent in lower case; every other type is its enum name upper-cased, so
            // SymbolType.Ric becomes "RIC".
            return symbolType == SymbolType.Ticker ? "ticker" : symbolType.ToString().ToUpperInvariant();
        }

        #endregion
    }
}
