using System.Collections.Generic;
using CyvaVio.Desktop.SDK.DataAccess.ReferenceData;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    public interface ISymbologyService
    {
        #region Methods

        /// <summary>
        /// Requests the symbols.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <param name="fromSymbolType">Type of from symbol.</param>
        /// <param name="symbolsResponse">The symbols response.</param>
        /// <returns></returns>
        SymbolsRequest RequestSymbols(string symbol, SymbolType fromSymbolType, System.Action<SymbolsResponse> symbolsResponse);

        /// <summary>
        /// Requests the symbols.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        /// <param name="fromSymbolType">Type of from symbol.</param>
        /// <param name="symbolsResponse">The symbols response.</param>
        /// <returns></returns>
        SymbolsRequest RequestSymbols(IEnumerable<string> symbols, SymbolType fromSymbolType, System.Action<SymbolsResponse> symbolsResponse);

        /// <summary>
        /// Requests the symbols.
        /// </summary>
        /// <param name="symbol">An instrument.</param>
        /// <param name="fromSymbolType">Type of from symbol.</param>
        /// <param name="toSymbolType">Type of to symbol.</param>
        /// <param name="symbolsResponse">The symbols response.</param>
        /// <returns></returns>
        SymbolsRequest RequestSymbols(string symbol, SymbolType fromSymbolType, SymbolType toSymbolType, System.Action<SymbolsResponse> symbolsResponse);

        /// <summary>
        /// Requests the symbols.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        /// <param name="fromSymbolType">Type of from symbol.</param>
        /// <param name="toSymbolType">Type of to symbol.</param>
        /// <param name="symbolsResponse">The symbols response.</param>
        /// <returns></returns>
        SymbolsRequest RequestSymbols(IEnumerable<string> symbols, SymbolType fromSymbolType, SymbolType toSymbolType, System.Action<SymbolsResponse> symbolsResponse);

        /// <summary>
        /// Requests the symbols.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        /// <param name="fromSymbolType">Type of from symbol.</param>
        /// <param name="toSymbolTypes">The to symbol types.</param>
        /// <param name="symbolsResponse">The symbols response.</param>
        /// <returns></returns>
        SymbolsRequest RequestSymbols(IEnumerable<string> symbols, SymbolType fromSymbolType, IEnumerable<SymbolType> toSymbolTypes, System.Action<SymbolsResponse> symbolsResponse);

        #endregion Methods
    }
}
