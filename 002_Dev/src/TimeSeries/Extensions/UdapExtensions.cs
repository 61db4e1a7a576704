using System;
using System.Collections.Generic;
using System.Linq;

using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions
{
    /// <summary>Extension methods for UDAP.</summary>
    internal static class UDAPExtensions
    {
        /// <summary>Converts the <see cref="TSFeedRecord"/> time series to a collection of <see cref="Feed"/>s.</summary>
        ///
        /// <param name="records">The input records.</param>
        ///
        /// <returns>A list of <see cref="Feed"/>s.</returns>
        public static IEnumerable<Feed> ToFeeds(this IEnumerable<TSFeedRecord> records)
        {
            // Lazy: Select runs when the result is enumerated, and each enumeration builds new
            // Feed objects. A null records throws ArgumentNullException at once.
            return records.Select(r => new Feed(r));
        }

        /// <summary>Converts the a <see cref="TSAssetCurrencyBaseRelationType"/> to a
        /// <see cref="CurrencyRelationType"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums.</remarks>
        ///
        /// <param name="type">The input type.</param>
        ///
        /// <returns>A CurrencyRelationType.</returns>
        public static CurrencyRelationType ToCurrencyRelationType(this TSAssetCurrencyBaseRelationType type)
        {
            // Any type other than the three listed, including values added later, maps to None.
            switch (type)
            {
                case TSAssetCurrencyBaseRelationType.Fraction:
                    return CurrencyRelationType.Fraction;
                case TSAssetCurrencyBaseRelationType.Multiple:
                    return CurrencyRelationType.Multiple;
                case TSAssetCurrencyBaseRelationType.Variable:
                    return CurrencyRelationType.Variable;
                default:
                    return CurrencyRelationType.None;
            }
        }

        /// <summary>Converts the a <see cref="TSInstrumentType"/> to a <see cref="InstrumentType"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums.</remarks>
        ///
        /// <param name="type">The input type.</param>
        ///
        /// <returns>An InstrumentType.</returns>
        public static InstrumentType ToInstrumentType(this TSInstrumentType type)
        {
            // Abbreviated source names (CashOpt, LargePG, SmallMonPG, SmallNonMonPG) map to
            // spelled-out names; unlisted values become None.
            switch (type)
            {
                case TSInstrumentType.Cash:
                    return InstrumentType.Cash;
                case TSInstrumentType.CashOpt:
                    return InstrumentType.CashOption;
                case TSInstrumentType.Fund:
                    return InstrumentType.Fund;
                case TSInstrumentType.Futures:
                    return InstrumentType.Futures;
                case TSInstrumentType.FuturesOpt:
                    return InstrumentType.FuturesOption;
                case TSInstrumentType.LargePG:
                    return InstrumentType.LargePage;
                case TSInstrumentType.LinkedRecord:
                    return InstrumentType.LinkedRecord;
                case TSInstrumentType.MarketIndex:
                    return InstrumentType.MarketIndex;
                case TSInstrumentType.MarketStats:
                    return InstrumentType.MarketStats;
                case TSInstrumentType.SmallMonPG:
                    return InstrumentType.SmallMonitorPage;
                case TSInstrumentType.SmallNonMonPG:
                    return InstrumentType.SmallNonMonitorPage;
                case TSInstrumentType.SpreadData:
                    return InstrumentType.SpreadData;
                case TSInstrumentType.TimeSeriesData:
                    return InstrumentType.TimeSeriesData;
                default:
                    return InstrumentType.None;
            }
        }

        /// <summary>Converts the a <see cref="TSAssetEconDataConsolidation"/> to a
        /// <see cref="EconomicDataConsolidation"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums to ensure insulation from possible
        /// changes.</remarks>
        ///
        /// <param name="consolidation">The input type.</param>
        ///
        /// <returns>A EconomicDataConsolidation.</returns>
        public static EconomicDataConsolidation ToEconomicDataConsolidation(this TSAssetEconDataConsolidation consolidation)
        {
            // Unlisted consolidations become None.
            switch (consolidation)
            {
                case TSAssetEconDataConsolidation.Last:
                    return EconomicDataConsolidation.Last;
                case TSAssetEconDataConsolidation.Sum:
                    return EconomicDataConsolidation.Sum;
                default:
                    return EconomicDataConsolidation.None;
            }
        }

        /// <summary>Converts the a <see cref="TSAssetEconDataPeriodicity"/> to a
        /// <see cref="EconomicDataPeriodicity"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums to ensure insulation from possible
        /// changes.</remarks>
        ///
        /// <param name="periodicity">The input type.</param>
        ///
        /// <returns>A EconomicDataPeriodicity.</returns>
        public static EconomicDataPeriodicity ToEconomicDataPeriodicity(this TSAssetEconDataPeriodicity periodicity)
        {
            // Unlisted periodicities become None.
            switch (periodicity)
            {
                case TSAssetEconDataPeriodicity.Monthly:
                    return EconomicDataPeriodicity.Monthly;
                case TSAssetEconDataPeriodicity.Quarterly:
                    return EconomicDataPeriodicity.Quarterly;
                case TSAssetEconDataPeriodicity.Weekly:
                    return EconomicDataPeriodicity.Weekly;
                case TSAssetEconDataPeriodicity.Yearly:
                    return EconomicDataPeriodicity.Yearly;
                default:
                    return EconomicDataPeriodicity.None;
            }
        }

        /// <summary>Converts the a <see cref="TSMarketType"/> to a <see cref="MarketSector"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums.</remarks>
        ///
        /// <param name="type">The input type.</param>
        ///
        /// <returns>A MarketSector.</returns>
        public static MarketSector ToMarketSector(this TSMarketType type)
        {
            // Each Commod code maps to the commodity sector listed beside it; unlisted values
            // become None.
            switch (type)
            {
                case TSMarketType.CommodB:
                    return MarketSector.CommoditiesBaseMetals;
                case TSMarketType.CommodG:
                    return MarketSector.CommoditiesGrainsAndOilSeeds;
                case TSMarketType.CommodP:
                    return MarketSector.CommoditiesCoinsAndPreciousMetals;
                case TSMarketType.CommodS:
                    return MarketSector.CommoditiesSofts;
                case TSMarketType.CorpDebt:
                    return MarketSector.CorporateDebt;
                case TSMarketType.Energy:
                    return MarketSector.Energy;
                case TSMarketType.Equity:
                    return MarketSector.Equity;
                case TSMarketType.EquityLinked:
                    return MarketSector.EquityLinked;
                case TSMarketType.Forex:
                    return MarketSector.Forex;
                case TSMarketType.Moneymkts:
                    return MarketSector.MoneyMarkets;
                case TSMarketType.MortgageDebt:
                    return MarketSector.MortgageDebt;
                case TSMarketType.SovDebt:
                    return MarketSector.SovereignDebt;
                case TSMarketType.TreasDebt:
                    return MarketSector.TreasuryDebt;
                default:
                    return MarketSector.None;
            }
        }

        /// <summary>Converts the <see cref="TSAssetTradingSessionRecord"/> time series to a collection of
        /// <see cref="TradingSession"/>s.</summary>
        ///
        /// <param name="records">The input records.</param>
        ///
        /// <returns>A list of <see cref="TradingSession"/>s.</returns>
        public static IEnumerable<TradingSession> ToTradingSessions(this IEnumerable<TSAssetTradingSessionRecord> records)
        {
            // Lazy like ToFeeds; each enumeration builds new TradingSession objects.
            return records.Select(r => new TradingSession(r));
        }

        /// <summary>Converts the a <see cref="CyvaVio.Eikon.Ipc.DayOfWeek"/> to a <see cref="DateTime"/>
        /// <see cref="System.DayOfWeek"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums to ensure insulation from possible
        /// changes.</remarks>
        ///
        /// <param name="day">The input type.</param>
        ///
        /// <returns>A <see cref="System.DayOfWeek"/>.</returns>
        public static System.DayOfWeek ToDayOfWeek(this CyvaVio.Eikon.Ipc.DayOfWeek day)
        {
            // Unlike the other converters there is no None fallback; an unlisted value throws
            // ArgumentException.
            switch (day)
            {
                case CyvaVio.Eikon.Ipc.DayOfWeek.Friday:
                    return System.DayOfWeek.Friday;
                case CyvaVio.Eikon.Ipc.DayOfWeek.Monday:
                    return System.DayOfWeek.Monday;
                case CyvaVio.Eikon.Ipc.DayOfWeek.Saturday:
                    return System.DayOfWeek.Saturday;
                case CyvaVio.Eikon.Ipc.DayOfWeek.Sunday:
                    return System.DayOfWeek.Sunday;
                case CyvaVio.Eikon.Ipc.DayOfWeek.Thursday:
                    return System.DayOfWeek.Thursday;
                case CyvaVio.Eikon.Ipc.DayOfWeek.Tuesday:
                    return System.DayOfWeek.Tuesday;
                case CyvaVio.Eikon.Ipc.DayOfWeek.Wednesday:
                    return System.DayOfWeek.Wednesday;
                default:
                    throw new ArgumentException("Invalid value for DayOfWeek enum.", nameof(day));
            }
        }

        /// <summary>Converts the <see cref="TSAssetHolidayRecord"/> time series to a collection of
        /// <see cref="Holiday"/>s.</summary>
        ///
        /// <param name="records">The input records.</param>
        ///
        /// <returns>A list of <see cref="Holiday"/>s.</returns>
        public static IEnumerable<Holiday> ToHolidays(this IEnumerable<TSAssetHolidayRecord> records)
        {
            // Lazy like ToFeeds; each enumeration builds new Holiday objects.
            return records.Select(r => new Holiday(r));
        }

        /// <summary>Converts the a <see cref="TSAssetUnitCategory"/> to a <see cref="UnitCategory"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums.</remarks>
        ///
        /// <param name="category">The input category.</param>
        ///
        /// <returns>An UnitCategory.</returns>
        public static UnitCategory ToUnitCategory(this TSAssetUnitCategory category)
        {
            // Unlisted categories become None.
            switch (category)
            {
                case TSAssetUnitCategory.CubicMDay:
                    return UnitCategory.CubicMDay;
                case TSAssetUnitCategory.Energy:
                    return UnitCategory.Energy;
                case TSAssetUnitCategory.Index:
                    return UnitCategory.Index;
                case TSAssetUnitCategory.Length:
                    return UnitCategory.Length;
                case TSAssetUnitCategory.Percent:
                    return UnitCategory.Percent;
                case TSAssetUnitCategory.Time:
                    return UnitCategory.Time;
                case TSAssetUnitCategory.Unit:
                    return UnitCategory.Unit;
                case TSAssetUnitCategory.Volume:
                    return UnitCategory.Volume;
                case TSAssetUnitCategory.Weight:
                    return UnitCategory.Weight;
                default:
                    return UnitCategory.None;
            }
        }

        /// <summary>Converts the <see cref="TSAssetConversionRecord"/> time series to a collection of
        /// <see cref="ConversionFactor"/>s.</summary>
        ///
        /// <param name="records">The input records.</param>
        ///
        /// <returns>A list of <see cref="ConversionFactor"/>s.</returns>
        public static IEnumerable<ConversionFactor> ToConversionFactors(this IEnumerable<TSAssetConversionRecord> records)
        {
            // Lazy like ToFeeds; each enumeration builds new ConversionFactor objects.
            return records.Select(r => new ConversionFactor(r));
        }

        /// <summary>Converts the <see cref="TSAssetEconDataRecord"/> time series to a collection of
        /// <see cref="EconomicData"/>s.</summary>
        ///
        /// <param name="records">The input records.</param>
        ///
        /// <returns>A list of <see cref="EconomicData"/>s.</returns>
        public static IEnumerable<EconomicData> ToEconomicDatas(this IEnumerable<TSAssetEconDataRecord> records)
        {
            // Unlike the Select-based converters, this and ToViews return a materialised List.
            var result = new List<EconomicData>();

            // OrderBy is stable, and GroupBy yields groups in the order their keys first appear.
            // Groups therefore come out by ascending BaseYear and, within one year, in input
            // order.
            var orderedRecords = records.OrderBy(r => r.BaseYear);

            // Key equality covers all three members, so the same base year with another
            // consolidation or period gives a separate EconomicData. Example: (2010, Sum, Monthly,
            // agency A), (2005, Last, Yearly, B) and (2010, Sum, Monthly, C) give two entries:
            // 2005 with [B], then 2010 Sum Monthly with [A, C].
            foreach (var group in orderedRecords.GroupBy(r => new { r.BaseYear, r.Consolidation, r.Period }))
            {
                // One agency per record in the group, in input order; duplicates are kept. The
                // sequence is lazy.
                var agencyMappings = group.Select(record => new EconomicDataAgency(record.AgencyPreliminaryId, record.AgencyName, record.IsAgencyPreliminary));

                var data = new EconomicData(
                    group.Key.BaseYear,
                    group.Key.Consolidation.ToEconomicDataConsolidation(),
                    group.Key.Period.ToEconomicDataPeriodicity(),
                    agencyMappings);

                result.Add(data);
            }

            return result;
        }

        /// <summary>Converts the <see cref="TSViewListRecord"/> time series to a collection of
        /// <see cref="View"/>s.</summary>
        ///
        /// <param name="records">The input records.</param>
        ///
        /// <returns>A list of <see cref="View"/>s.</returns>
        public static IEnumerable<View> ToViews(this IEnumerable<TSViewListRecord> records)
        {
            // Sorting by interval type and then length before grouping puts each view's intervals
            // in TSIntervalType order, then by ascending length.
            var orderedRecords = records.OrderBy(r => r.ViewName).ThenBy(r => r.IntervalType).ThenBy(r => r.IntervalLength);

            var result = new List<View>();
            // A view is identified by all four members. Records sharing a name but differing in
            // description or flags therefore become separate views.
            foreach (var group in orderedRecords.GroupBy(r => new { r.ViewName, r.ViewShortDesc, r.ViewFlags, r.ViewLongDesc }))
            {
                var intervals = new List<Interval>();
                // Example: records (V, Daily, 1, fact X), (V, Daily, 1, fact Y) and (V, Minute, 5,
                // fact Z), with equal descriptions and flags, give one View with two intervals:
                // Daily/1 with fields X and Y, and Minute/5 with Z.
                foreach (var g in group.GroupBy(r => new { r.IntervalType, r.IntervalLength }))
                {
                    // One Field per record. The first DisplayUnit is built from the scaled values
                    // and the second from the unscaled ones. The sequence is lazy.
                    var fields = g.Select(aggField =>
                        new Field(
                            aggField.FactName,
                            aggField.FactDescription,
                            new DateRange(aggField.FactStartTime, aggField.FactEndTime),
                            new DisplayUnit(
                                aggField.FactScaledDisplayedUnitsFormat.ToUnitFormats(),
                                aggField.FactScaledDisplayedUnitsDecimal,
                                aggField.FactScaledDisplayedUnitsFraction),
                            new DisplayUnit(
                                aggField.FactUnscaledDisplayedUnitsFormat.ToUnitFormats(),
                                aggField.FactUnscaledDisplayedUnitsDecimal,
                                aggField.FactUnscaledDisplayedUnitsFraction),
                            aggField.FactValueType.ToValueType(),
                            aggField.FactScalingFactor));

                    var interval = new Interval(g.Key.IntervalType.ToIntervalType(), g.Key.IntervalLength, fields);
                    intervals.Add(interval);
                }

                var view = new View(
                    group.Key.ViewName,
                    group.Key.ViewShortDesc,
                    group.Key.ViewFlags.ToViewFlags(),
                    group.Key.ViewLongDesc,
                    intervals);
                result.Add(view);
            }

            return result;
        }

        /// <summary>Converts a <see cref="TSUnitFormat"/> to a <see cref="UnitFormat"/>.</summary>
        ///
        /// <remarks>Uses and explicit conversion between enums.</remarks>
        ///
        /// <param name="unitFormat">The input unit format.</param>
        ///
        /// <returns>The UnitFormat.</returns>
        public static UnitFormat ToUnitFormats(this TSUnitFormat unitFormat)
        {
            // Unlisted formats become None.
            switch (unitFormat)
            {
                case TSUnitFormat.Decimal:
                    return UnitFormat.Decimal;
                case TSUnitFormat.Fraction:
                    return UnitFormat.Fraction;
                default:
                    return UnitFormat.None;
            }
        }

        /// <summary>Converts the a <see cref="TSHolidayType"/> to a <see cref="HolidayType"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums to ensure insulation from possible
        /// changes.</remarks>
        ///
        /// <param name="type">The input type.</param>
        ///
        /// <returns>A HolidayType.</returns>
        public static HolidayType ToHolidayType(this TSHolidayType type)
        {
            // Unlisted holiday types become None.
            switch (type)
            {
                case TSHolidayType.Feed:
                    return HolidayType.Feed;
                case TSHolidayType.User:
                    return HolidayType.User;
                default:
                    return HolidayType.None;
            }
        }

        /// <summary>Converts the <see cref="IntervalType"/> to a <see cref="TSIntervalType"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums to ensure insulation from possible
        /// changes.</remarks>
        ///
        /// <param name="intervalType">The input type.</param>
        ///
        /// <returns>A TSIntervalType.</returns>
        public static TSIntervalType ToTSIntervalType(this IntervalType intervalType)
        {
            // Quotes, Trades and TradeAndQuotes go to TAQ, TAS and TASTAQ. The ten listed values
            // round-trip through ToIntervalType; everything else becomes None.
            switch (intervalType)
            {
                case IntervalType.Daily:
                    return TSIntervalType.Daily;
                case IntervalType.Monthly:
                    return TSIntervalType.Monthly;
                case IntervalType.Quarterly:
                    return TSIntervalType.Quarterly;
                case IntervalType.Quotes:
                    return TSIntervalType.TAQ;
                case IntervalType.Trades:
                    return TSIntervalType.TAS;
                case IntervalType.TradeAndQuotes:
                    return TSIntervalType.TASTAQ;
                case IntervalType.Tick:
                    return TSIntervalType.Tick;
                case IntervalType.Weekly:
                    return TSIntervalType.Weekly;
                case IntervalType.Yearly:
                    return TSIntervalType.Yearly;
                case IntervalType.Minute:
                    return TSIntervalType.Minute;
                default:
                    return TSIntervalType.None;
            }
        }

        /// <summary>Converts the <see cref="TSIntervalType"/> to a <see cref="IntervalType"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums to ensure insulation from possible
        /// changes.</remarks>
        ///
        /// <param name="internalType">The input value.</param>
        ///
        /// <returns>An IntervalType.</returns>
        public static IntervalType ToIntervalType(this TSIntervalType internalType)
        {
            // Inverse of ToTSIntervalType for the same ten values.
            switch (internalType)
            {
                case TSIntervalType.Yearly:
                    return IntervalType.Yearly;
                case TSIntervalType.Quarterly:
                    return IntervalType.Quarterly;
                case TSIntervalType.Monthly:
                    return IntervalType.Monthly;
                case TSIntervalType.Weekly:
                    return IntervalType.Weekly;
                case TSIntervalType.Tick:
                    return IntervalType.Tick;
                case TSIntervalType.TASTAQ:
                    return IntervalType.TradeAndQuotes;
                case TSIntervalType.TAS:
                    return IntervalType.Trades;
                case TSIntervalType.TAQ:
                    return IntervalType.Quotes;
                case TSIntervalType.Minute:
                    return IntervalType.Minute;
                case TSIntervalType.Daily:
                    return IntervalType.Daily;
                default:
                    return IntervalType.None;
            }
        }

        /// <summary>Converts the <see cref="TSViewFlags"/> to a <see cref="ViewFlags"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums to ensure insulation from possible
        /// changes.</remarks>
        ///
        /// <param name="flags">The input flags.</param>
        ///
        /// <returns>A ViewFlags.</returns>
        public static ViewFlags ToViewFlags(this TSViewFlags flags)
        {
            // Each flag is tested on its own, so combinations carry over bit by bit and bits
            // outside these four are dropped. Example: Default | Raw gives ViewFlags.Default |
            // ViewFlags.Raw.
            var result = ViewFlags.None;
            if ((flags & TSViewFlags.Default) == TSViewFlags.Default)
            {
                result |= ViewFlags.Default;
            }

            if ((flags & TSViewFlags.DefaultPrice) == TSViewFlags.DefaultPrice)
            {
                result |= ViewFlags.DefaultPrice;
            }

            if ((flags & TSViewFlags.Raw) == TSViewFlags.Raw)
            {
                result |= ViewFlags.Raw;
            }

            if ((flags & TSViewFlags.Stored) == TSViewFlags.Stored)
            {
                result |= ViewFlags.Stored;
            }

            return result;
        }

        /// <summary>Converts the <see cref="TSValueType"/> to a <see cref="ValueType"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion between enums to ensure insulation from possible
        /// changes.</remarks>
        ///
        /// <param name="valueType">The input type.</param>
        ///
        /// <returns>A ValueType.</returns>
        public static ValueType ToValueType(this TSValueType valueType)
        {
            // Unlisted value types become None.
            switch (valueType)
            {
                case TSValueType.Discount:
                    return ValueType.Discount;
                case TSValueType.OpenInterest:
                    return ValueType.OpenInterest;
                case TSValueType.Price:
                    return ValueType.Price;
                case TSValueType.Rate:
                    return ValueType.Rate;
                case TSValueType.Turnover:
                    return ValueType.Turnover;
                case TSValueType.Volume:
                    return ValueType.Volume;
                default:
                    return ValueType.None;
            }
        }

        /// <summary>Converts the a <see cref="FeedMetadataTypes"/> to a
        /// <see cref="TSAssetListRequestType"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion as the enums are not interchangeable.</remarks>
        ///
        /// <param name="feedType">The input feed type.</param>
        ///
        /// <returns>A TSAssetListRequestType.</returns>
        public static TSAssetListRequestType ToTSAssetListRequestType(this FeedMetadataTypes feedType)
        {
            // Built flag by flag. Unmapped bits are dropped, and an input with none of the four
            // gives None.
            var types = TSAssetListRequestType.None;
            if (feedType.HasFlag(FeedMetadataTypes.Currency))
            {
                types |= TSAssetListRequestType.Currency;
            }

            if (feedType.HasFlag(FeedMetadataTypes.Exchange))
            {
                types |= TSAssetListRequestType.Exchange;
            }

            if (feedType.HasFlag(FeedMetadataTypes.Timezone))
            {
                types |= TSAssetListRequestType.Timezone;
            }

            if (feedType.HasFlag(FeedMetadataTypes.Unit))
            {
                types |= TSAssetListRequestType.Unit;
            }

            return types;
        }

        /// <summary>Converts the a <see cref="InstrumentMetadataTypes"/> to a
        /// <see cref="TSAssetType"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion as the enums are not interchangeable.</remarks>
        ///
        /// <param name="instrumentType">The input instrument type.</param>
        ///
        /// <returns>A TSAssetType.</returns>
        public static TSAssetType ToTSAssetType(this InstrumentMetadataTypes instrumentType)
        {
            // Three names differ: ConversionFactor becomes Conversion, Economic becomes EconData
            // and Common becomes Data. Example: Holiday | Common gives Holidays | Data.
            var types = TSAssetType.None;
            if (instrumentType.HasFlag(InstrumentMetadataTypes.ConversionFactor))
            {
                types |= TSAssetType.Conversion;
            }

            if (instrumentType.HasFlag(InstrumentMetadataTypes.Economic))
            {
                types |= TSAssetType.EconData;
            }

            if (instrumentType.HasFlag(InstrumentMetadataTypes.Holiday))
            {
                types |= TSAssetType.Holidays;
            }

            if (instrumentType.HasFlag(InstrumentMetadataTypes.TradingSession))
            {
                types |= TSAssetType.TradingSessions;
            }

            if (instrumentType.HasFlag(InstrumentMetadataTypes.Common))
            {
                types |= TSAssetType.Data;
            }

            return types;
        }

        /// <summary>Converts the a <see cref="TSFeedFlags"/> to a <see cref="FeedFlags"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion as the enums are not interchangeable although they
        /// share the same values.</remarks>
        ///
        /// <param name="flags">The input flags.</param>
        ///
        /// <returns>A FeedFlags.</returns>
        public static FeedFlags ToFeedFlags(this TSFeedFlags flags)
        {
            // Mapped bit by bit, so the result does not rely on the two enums sharing numeric
            // values.
            var result = FeedFlags.None;

            if (flags.HasFlag(TSFeedFlags.Default))
            {
                result |= FeedFlags.Default;
            }

            if (flags.HasFlag(TSFeedFlags.Historic))
            {
                result |= FeedFlags.Historic;
            }

            if (flags.HasFlag(TSFeedFlags.Realtime))
            {
                result |= FeedFlags.Realtime;
            }

            if (flags.HasFlag(TSFeedFlags.User))
            {
                result |= FeedFlags.User;
            }

            return result;
        }

        /// <summary>Converts the <see cref="TSErrorType"/> to an <see cref="RequestErrorType"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion as the enums are not interchangeable.</remarks>
        ///
        /// <param name="errorType">The input error type.</param>
        ///
        /// <returns>An RequestErrorType.</returns>
        public static RequestErrorType ToRequestError(this TSErrorType errorType)
        {
            // NoSuchFact becomes NoSuchField. Unlisted error types become Unspecified, not None.
            switch (errorType)
            {
                case TSErrorType.MaxRics:
                    return RequestErrorType.MaxRics;
                case TSErrorType.NoSuchFact:
                    return RequestErrorType.NoSuchField;
                case TSErrorType.NoSuchFeed:
                    return RequestErrorType.NoSuchFeed;
                case TSErrorType.NoSuchInterval:
                    return RequestErrorType.NoSuchInterval;
                case TSErrorType.NoSuchRic:
                    return RequestErrorType.NoSuchRic;
                case TSErrorType.NotPermissioned:
                    return RequestErrorType.NotPermissioned;
                case TSErrorType.OutOfRange:
                    return RequestErrorType.OutOfRange;
                case TSErrorType.NoSuchView:
                    return RequestErrorType.NoSuchView;
                case TSErrorType.TooManyRequests:
                    return RequestErrorType.TooManyRequests;
                default:
                    return RequestErrorType.Unspecified;
            }
        }

        /// <summary>Converts the <see cref="TSRequestStatus"/> to an <see cref="RequestState"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion as the enums are not interchangeable.</remarks>
        ///
        /// <param name="status">The input status.</param>
        ///
        /// <returns>An RequestState.</returns>
        public static RequestState ToRequestState(this TSRequestStatus status)
        {
            // Unlisted statuses become None.
            switch (status)
            {
                case TSRequestStatus.Live:
                    return RequestState.Live;
                case TSRequestStatus.Stale:
                    return RequestState.Stale;
                case TSRequestStatus.Closed:
                    return RequestState.Closed;
                case TSRequestStatus.Reload:
                    return RequestState.Reload;
                case TSRequestStatus.Blending:
                    return RequestState.Blending;
                case TSRequestStatus.PartialData:
                    return RequestState.PartialData;
                case TSRequestStatus.LoadFailed:
                    return RequestState.LoadFailed;
                case TSRequestStatus.NotPermissioned:
                    return RequestState.NotPermissioned;
                case TSRequestStatus.LoadPartial:
                    return RequestState.LoadPartial;
                default:
                    return RequestState.None;
            }
        }

        /// <summary>Converts the <see cref="TimezoneType"/> to a
        /// <see cref="TSTimeZone"/>.</summary>
        ///
        /// <remarks>This method uses an explicit conversion as the enums are not interchangeable.</remarks>
        ///
        /// <param name="timeZone">The input time zone.</param>
        ///
        /// <returns>A TSTimeZone.</returns>
        public static TSTimeZone ToTSTimeZone(this TimezoneType timeZone)
        {
            // Only GMT keeps its name. Instrument maps to Local, and every other value, including
            // unknown ones, falls back to User.
            switch (timeZone)
            {
                case TimezoneType.GMT:
                    return TSTimeZone.GMT;
                case TimezoneType.Instrument:
                    return TSTimeZone.Local;
                default:
                    return TSTimeZone.User;
            }
        }
    }
}
