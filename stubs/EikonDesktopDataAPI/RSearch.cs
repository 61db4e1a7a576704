// STAND-IN for the RSearch COM objects (RSearchMgr, RSearchQuery and the response, list and instrument objects):
// a query filters the instruments of desktop-data.json by asset class and by text (case-insensitive substring of RIC or name).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using RSearch;

namespace EikonDesktopDataAPIStandIn
{
    /// <summary>The search manager.</summary>
    public class RSearchMgr : IRSearchMgr
    {
        private static int lastCookie;

        /// <summary>Returns a new cookie; the logger is ignored.</summary>
        public int Initialize(RSearch_ClientType clientType, object varILogger)
        {
            return Interlocked.Increment(ref lastCookie);
        }

        /// <summary>Creates a query.</summary>
        public global::RSearch.RSearchQuery CreateRSearchQuery(int lCookie)
        {
            return new RSearchQuery();
        }
    }

    /// <summary>A search query: <see cref="Query"/> raises OnUpdate with the matching instruments on a pool thread.</summary>
    public class RSearchQuery : global::RSearch.RSearchQuery
    {
        private static readonly Regex SearchText = new Regex(@"Search:'([^']*)'", RegexOptions.IgnoreCase);
        private static readonly Regex MaxRows = new Regex(@"NBROWS:(\d+)", RegexOptions.IgnoreCase);

        /// <summary>Raised with the response.</summary>
        public event _IRSearchQueryEvents_OnUpdateEventHandler OnUpdate;

        /// <summary>
        /// Searches the instruments of <paramref name="assetClass"/> whose RIC or name contains the text of
        /// <c>Search:'text'</c>, at most NBROWS of them.
        /// </summary>
        public void Query(string assetClass, string criteria, string options)
        {
            Match text = SearchText.Match(criteria ?? "");
            Match rows = MaxRows.Match(options ?? "");
            string searched = text.Success ? text.Groups[1].Value : "";
            int max = rows.Success ? int.Parse(rows.Groups[1].Value) : int.MaxValue;

            string[] codes = InstrumentData.Instruments
                .Where(i => string.Equals((string)i["assetClass"], assetClass, StringComparison.OrdinalIgnoreCase))
                .Where(i => Contains(i, "ric", searched) || Contains(i, "name", searched))
                .Take(max)
                .Select(i => (string)i["ric"])
                .ToArray();

            ThreadPool.QueueUserWorkItem(_ =>
            {
                _IRSearchQueryEvents_OnUpdateEventHandler handler = this.OnUpdate;
                if (handler != null)
                    handler(new RSearchResponse(codes));
            });
        }

        private static bool Contains(JObject instrument, string property, string searched)
        {
            string value = (string)instrument[property];
            return value != null && value.IndexOf(searched, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }

    /// <summary>The response of a query.</summary>
    public class RSearchResponse : IRSearchResponse
    {
        private readonly RSearchInstrumentsList instruments;

        /// <summary>A response listing these codes.</summary>
        public RSearchResponse(IEnumerable<string> codes)
        {
            this.instruments = new RSearchInstrumentsList(codes.Select(c => new RSearchInstrument(c)).ToArray());
        }

        /// <summary>The instruments found (an <see cref="IRSearchInstrumentsList"/>).</summary>
        public object Instruments
        {
            get { return this.instruments; }
        }
    }

    /// <summary>The instruments of a response, indexed from 0.</summary>
    public class RSearchInstrumentsList : IRSearchInstrumentsList
    {
        private readonly IRSearchInstrument[] items;

        /// <summary>A list of these instruments.</summary>
        public RSearchInstrumentsList(IRSearchInstrument[] items)
        {
            this.items = items;
        }

        /// <summary>The number of instruments.</summary>
        public int Count
        {
            get { return this.items.Length; }
        }

        /// <summary>The instrument at a 0-based index.</summary>
        public IRSearchInstrument this[object vIndex]
        {
            get { return this.items[Convert.ToInt32(vIndex)]; }
        }
    }

    /// <summary>One instrument found.</summary>
    public class RSearchInstrument : IRSearchInstrument
    {
        private readonly string code;

        /// <summary>An instrument with that code (RIC).</summary>
        public RSearchInstrument(string code)
        {
            this.code = code;
        }

        /// <summary>The RIC.</summary>
        public string Code
        {
            get { return this.code; }
        }
    }
}
