using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// Represents a pending symbol conversion request.
    /// </summary>
    public class SymbolsRequest
    {
        #region Fields

        private readonly CancellationTokenSource cancellationTokenSource;

        #endregion

        #region Constructors

        internal SymbolsRequest(IEnumerable<string> symbols, SymbolType fromSymbolType, IEnumerable<SymbolType> toSymbolTypes, CancellationTokenSource cancellationTokenSource)
        {
            Symbols = symbols.ToList();
            FromSymbolType = fromSymbolType;
            ToSymbolTypes = toSymbolTypes.ToList();
            this.cancellationTokenSource = cancellationTokenSource;
        }

        #endregion

        #region Public Properties

        /// <summary>Gets the requested symbols.</summary>
        public IEnumerable<string> Symbols { get; private set; }

        /// <summary>Gets the type of the requested symbols.</summary>
        public SymbolType FromSymbolType { get; private set; }

        /// <summary>Gets the types the symbols are converted to.</summary>
        public IEnumerable<SymbolType> ToSymbolTypes { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Cancels the request: its response handler will not be called.
        /// </summary>
        public void Cancel()
        {
            cancellationTokenSource.Cancel();
        }

        #endregion
    }
}
