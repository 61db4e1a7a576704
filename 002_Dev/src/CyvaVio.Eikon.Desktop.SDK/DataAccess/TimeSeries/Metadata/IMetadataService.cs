/*
 * Declares the metadata lookups of the time series service. Instrument-level calls (economic data,
 * holidays, conversion factors, trading sessions and common data) take a RIC. Feed-level calls
 * (currencies, timezones, exchanges and units) do not. Each call also has an overload that names a
 * feed. Every call returns an IMetadataRequest handle for cancelling or disposing, and results go
 * to the result callback and errors to the error callback.
 */
using System;
using System.Collections.Generic;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    public interface IMetadataService
    {
        /// <summary>
        /// errorCallback defaults to null, so it can be left out on every method here except
        /// BatchInstrumentMetadata.
        /// </summary>
        IMetadataRequest GetEconomicData(string ric, Action<IEnumerable<EconomicData>> economicDataCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetEconomicData(string ric, string feed, Action<IEnumerable<EconomicData>> economicDataCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetHolidays(string ric, Action<IEnumerable<Holiday>> holidaysCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetHolidays(string ric, string feed, Action<IEnumerable<Holiday>> holidaysCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetConversionFactors(string ric, Action<IEnumerable<ConversionFactor>> conversionFactorsCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetConversionFactors(string ric, string feed, Action<IEnumerable<ConversionFactor>> conversionFactorsCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetTradingSessions(string ric, Action<IEnumerable<TradingSession>> tradingSessionsCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetTradingSessions(string ric, string feed, Action<IEnumerable<TradingSession>> tradingSessionsCallback, Action<TimeSeriesError> errorCallback = null);

        /// <summary>
        /// The callback receives a single CommonMetadata rather than a sequence as in the other
        /// instrument lookups.
        /// </summary>
        IMetadataRequest GetCommonData(string ric, Action<CommonMetadata> commonMetadataCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetCommonData(string ric, string feed, Action<CommonMetadata> commonMetadataCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetCurrencies(Action<IEnumerable<Currency>> currenciesCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetCurrencies(string feed, Action<IEnumerable<Currency>> currenciesCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetTimezones(Action<IEnumerable<Timezone>> timezonesCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetTimezones(string feed, Action<IEnumerable<Timezone>> timezonesCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetExchanges(Action<IEnumerable<Exchange>> exchangeCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetExchanges(string feed, Action<IEnumerable<Exchange>> exchangeCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetUnits(Action<IEnumerable<Unit>> unitsCallback, Action<TimeSeriesError> errorCallback = null);

        IMetadataRequest GetUnits(string feed, Action<IEnumerable<Unit>> unitsCallback, Action<TimeSeriesError> errorCallback = null);

        /// <summary>
        /// Fetches several kinds of metadata in one call. metadataType is a flag set from
        /// InstrumentMetadataTypes, e.g. Common | Holiday is 1 + 16 = 17, and IRicMetadataResponse
        /// has one collection property per kind. errorCallback has no default here and must be
        /// passed.
        /// </summary>
        IMetadataRequest BatchInstrumentMetadata(string ric, string feed, InstrumentMetadataTypes metadataType, Action<IRicMetadataResponse> ricMetadataResponseCallback, Action<TimeSeriesError> errorCallback);

        IMetadataRequest BatchInstrumentMetadata(string ric, InstrumentMetadataTypes metadataType, Action<IRicMetadataResponse> ricMetadataResponseCallback, Action<TimeSeriesError> errorCallback);
    }
}
