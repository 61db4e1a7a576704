using System.Collections.Generic;
using System.Linq;

using CyvaVio.Desktop.SDK.Tools;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// Structure storing symbols conversion response data.
    /// </summary>
    public class Symbols
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Symbols"/> structure.
        /// </summary>
        /// <param name="rics">Collection of RICs.</param>
        /// <param name="cusips">Collection of CUSIPS.</param>
        /// <param name="isins">Collection of ISINS.</param>
        /// <param name="sedols">Collection of SEDOLs.</param>
        /// <param name="tickers">Collection of Tickers.</param>
        /// <param name="bestMatch">Best match instrument and exchange.</param>
        /// <param name="errorMessage">Error message.</param>
        public Symbols(IEnumerable<string> rics, IEnumerable<string> cusips, IEnumerable<string> isins, IEnumerable<string> sedols, IEnumerable<string> tickers, BestMatch bestMatch, string errorMessage)
        {
            this.rics = rics ?? Enumerable.Empty<string>();
            this.cusips = cusips ?? Enumerable.Empty<string>();
            this.isins = isins ?? Enumerable.Empty<string>();
            this.sedols = sedols ?? Enumerable.Empty<string>();
            this.tickers = tickers ?? Enumerable.Empty<string>();
            this.bestMatch = bestMatch;
            this.errorMessage = errorMessage;
        }

        /// <summary>
        /// Gets collection of RICs.
        /// </summary>
        public IEnumerable<string> Rics => rics;

        /// <summary>
        /// Gets collection of CUSIPs.
        /// </summary>
        public IEnumerable<string> Cusips => cusips;

        /// <summary>
        /// Gets collection of ISINs.
        /// </summary>
        public IEnumerable<string> Isins => isins;

        /// <summary>
        /// Gets collection of SEDOLs.
        /// </summary>
        public IEnumerable<string> Sedols => sedols;

        /// <summary>
        /// Gets collection of tickers.
        /// </summary>
        public IEnumerable<string> Tickers => tickers;

        /// <summary>
        /// Gets best matches instrument and exchange.
        /// </summary>
        public BestMatch BestMatch => bestMatch;

        /// <summary>
        /// Gets error message.
        /// </summary>
        public string ErrorMessage => errorMessage;

        /// <summary>
        /// Does conversion response data contains error?
        /// </summary>
        public bool HasError => !string.IsNullOrEmpty(errorMessage);

        private readonly IEnumerable<string> rics;
        private readonly IEnumerable<string> cusips;
        private readonly IEnumerable<string> isins;
        private readonly IEnumerable<string> sedols;
        private readonly IEnumerable<string> tickers;
        private readonly BestMatch bestMatch;
        private readonly string errorMessage;
    }

    /// <summary>
    /// Structure storing symbols conversion response data.
    /// </summary>
    public class SymbolsResponse : Response, IEnumerable<KeyValuePair<string, Symbols>>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SymbolsResponse"/> structure and sets default statuses.
        /// </summary>
        /// <param name="errorCode">Numerical error code (if any).</param>
        /// <param name="errorDescription">Error description (if any).</param>
        public SymbolsResponse(int? errorCode, string errorDescription)
            : base(errorCode, errorDescription)
        {
            symbolsDictionary = new ReadOnlyDictionary<string, Symbols>();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SymbolsResponse"/> structure.
        /// </summary>
        /// <param name="symbols">The response data.</param>
        public SymbolsResponse(IDictionary<string, Symbols> symbols)
        {
            this.symbolsDictionary = symbols ?? new ReadOnlyDictionary<string, Symbols>();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.</returns>
        public IEnumerator<KeyValuePair<string, Symbols>> GetEnumerator()
        {
            return symbolsDictionary.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets number of requested symbols in a response.
        /// </summary>
        public int Count => symbolsDictionary.Count;

        /// <summary>
        /// Determines whether the response contains the symbol originally requested.
        /// </summary>
        /// <param name="requestedSymbol">The original requested symbol.</param>
        /// <returns>True if the original requested symbol is contained in the response object, otherwise false.</returns>
        public bool ContainsRequestedSymbol(string requestedSymbol)
        {
            return symbolsDictionary.ContainsKey(requestedSymbol);
        }

        /// <summary>
        /// Tries to get the originally requested symbol with its corresponding symbols.
        /// </summary>
        /// <param name="requestedSymbol">The originally requested symbol.</param>
        /// <param name="symbols">The output symbols for the requested symbol.</param>
        /// <returns>True if the originally requested symbol is contained in the response object and the corresponding symbols are successfully retrieved, otherwise false.</returns>
        public bool TryGetSymbols(string requestedSymbol, out Symbols symbols)
        {
            return symbolsDictionary.TryGetValue(requestedSymbol, out symbols);
        }

        /// <summary>
        /// Gets corresponding symbols for the requested symbol.
        /// </summary>
        /// <param name="requestedSymbol">The requested symbol.</param>
        /// <returns>Corresponding symbols for the requested symbol object.</returns>
        public Symbols this[string requestedSymbol]
        {
            get { return symbolsDictionary[requestedSymbol]; }
        }

        /// <summary>
        /// Gets the collection of requested symbols originally passed to a conversion method.
        /// </summary>
        public IEnumerable<string> RequestedSymbols => symbolsDictionary.Keys;

        /// <summary>
        /// Gets the collection of received corresponding symbols for requested symbols.
        /// </summary>
        public IEnumerable<Symbols> Symbols => symbolsDictionary.Values;

        private readonly IDictionary<string, Symbols> symbolsDictionary;
    }
}
