namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// The best matching symbol of each requested type for one requested symbol.
    /// </summary>
    public class BestMatch
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BestMatch"/> class.
        /// </summary>
        /// <param name="ric">Best matching RIC.</param>
        /// <param name="cusip">Best matching CUSIP.</param>
        /// <param name="isin">Best matching ISIN.</param>
        /// <param name="sedol">Best matching SEDOL.</param>
        /// <param name="ticker">Best matching ticker.</param>
        /// <param name="error">Error message, if no best match was found.</param>
        public BestMatch(string ric, string cusip, string isin, string sedol, string ticker, string error)
        {
            Ric = ric;
            Cusip = cusip;
            Isin = isin;
            Sedol = sedol;
            Ticker = ticker;
            Error = error;
        }

        #endregion

        #region Public Properties

        /// <summary>Gets the best matching RIC.</summary>
        public string Ric { get; private set; }

        /// <summary>Gets the best matching CUSIP.</summary>
        public string Cusip { get; private set; }

        /// <summary>Gets the best matching ISIN.</summary>
        public string Isin { get; private set; }

        /// <summary>Gets the best matching SEDOL.</summary>
        public string Sedol { get; private set; }

        /// <summary>Gets the best matching ticker.</summary>
        public string Ticker { get; private set; }

        /// <summary>Gets the error message, if no best match was found.</summary>
        public string Error { get; private set; }

        #endregion
    }
}
