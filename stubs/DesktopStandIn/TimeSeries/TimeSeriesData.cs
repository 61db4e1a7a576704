// STAND-IN: the records of the desktop application's time-series service, part of the desktop stand-in: bars built
// from the daily bars of desktop-data.json (aggregated to the interval asked for), views, feeds and metadata built from
// its "feeds" and "metadata" sections.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CyvaVio.Eikon.Ipc;
using Newtonsoft.Json.Linq;

namespace DesktopStandIn
{
    /// <summary>
    /// One bar of a time series.
    /// </summary>
    internal class Bar
    {
        /// <summary>The bar's date (the last trading day it covers).</summary>
        public DateTime Date { get; set; }

        /// <summary>Open price.</summary>
        public double Open { get; set; }

        /// <summary>High price.</summary>
        public double High { get; set; }

        /// <summary>Low price.</summary>
        public double Low { get; set; }

        /// <summary>Close price.</summary>
        public double Close { get; set; }

        /// <summary>Traded volume.</summary>
        public double Volume { get; set; }

        /// <summary>Number of trades.</summary>
        public int Count { get; set; }
    }

    /// <summary>
    /// Builds the time-series service's records from the data file.
    /// </summary>
    internal static class TimeSeriesData
    {
        #region [ Constants ]

        /// <summary>The fields a bar carries, in the order they are sent (the timestamp comes first).</summary>
        public static readonly string[] BarFacts = { "OPEN", "HIGH", "LOW", "CLOSE", "VOLUME", "COUNT" };

        /// <summary>The name of the time field of every record.</summary>
        public const string TimestampField = "TIMESTAMP";

        /// <summary>The view served when a request names none.</summary>
        public const string DefaultView = "BAR";

        #endregion

        #region [ Bars ]

        /// <summary>True for the intervals the stand-in serves (bars of a day or longer).</summary>
        public static bool IsServedInterval(TSIntervalType interval)
        {
            return interval == TSIntervalType.Daily || interval == TSIntervalType.Weekly || interval == TSIntervalType.Monthly
                || interval == TSIntervalType.Quarterly || interval == TSIntervalType.Yearly;
        }

        /// <summary>The instrument's daily bars ("bars": [[date, open, high, low, close, volume], ...]), oldest first.</summary>
        public static List<Bar> DailyBars(JObject instrument)
        {
            var bars = new List<Bar>();
            var rows = instrument["bars"] as JArray;
            if (rows == null)
                return bars;

            foreach (JArray row in rows)
            {
                double volume = (double)row[5];
                bars.Add(new Bar
                {
                    Date = ToDate(row[0]),
                    Open = (double)row[1],
                    High = (double)row[2],
                    Low = (double)row[3],
                    Close = (double)row[4],
                    Volume = volume,
                    Count = (int)(volume / 1000)
                });
            }
            return bars.OrderBy(b => b.Date).ToList();
        }

        /// <summary>Aggregates daily bars to the interval: one bar per week (Monday to Sunday), month, quarter or year,
        /// dated by the last trading day it covers.</summary>
        public static List<Bar> Aggregate(List<Bar> daily, TSIntervalType interval)
        {
            if (interval == TSIntervalType.Daily)
                return daily;

            return daily.GroupBy(b => BucketOf(b.Date, interval))
                .Select(g => new Bar
                {
                    Date = g.Last().Date,
                    Open = g.First().Open,
                    High = g.Max(b => b.High),
                    Low = g.Min(b => b.Low),
                    Close = g.Last().Close,
                    Volume = g.Sum(b => b.Volume),
                    Count = g.Sum(b => b.Count)
                })
                .ToList();
        }

        /// <summary>The date of the bar that follows one dated <paramref name="date"/>.</summary>
        public static DateTime NextDate(DateTime date, TSIntervalType interval)
        {
            switch (interval)
            {
                case TSIntervalType.Weekly:
                    return date.AddDays(7);
                case TSIntervalType.Monthly:
                    return date.AddMonths(1);
                case TSIntervalType.Quarterly:
                    return date.AddMonths(3);
                case TSIntervalType.Yearly:
                    return date.AddYears(1);
                default:
                    var next = date.AddDays(1);
                    while (next.DayOfWeek == System.DayOfWeek.Saturday || next.DayOfWeek == System.DayOfWeek.Sunday)
                        next = next.AddDays(1);
                    return next;
            }
        }

        /// <summary>One record of a bar with only the facts asked for (null = all), the timestamp in the time fields,
        /// prices and volume as doubles, COUNT as an integer.</summary>
        public static TSDataRecord ToRecord(Bar bar, IList<string> facts, TSTimeZone timeZone)
        {
            var doubleFields = new List<string>();
            var doubleValues = new List<double>();
            var integerFields = new List<string>();
            var integerValues = new List<int>();

            foreach (var fact in facts ?? BarFacts)
            {
                switch (fact)
                {
                    case "OPEN": doubleFields.Add(fact); doubleValues.Add(bar.Open); break;
                    case "HIGH": doubleFields.Add(fact); doubleValues.Add(bar.High); break;
                    case "LOW": doubleFields.Add(fact); doubleValues.Add(bar.Low); break;
                    case "CLOSE": doubleFields.Add(fact); doubleValues.Add(bar.Close); break;
                    case "VOLUME": doubleFields.Add(fact); doubleValues.Add(bar.Volume); break;
                    case "COUNT": integerFields.Add(fact); integerValues.Add(bar.Count); break;
                }
            }

            return new TSDataRecord
            {
                TimeFields = new[] { TimestampField },
                TimeValues = new[] { DateTime.SpecifyKind(bar.Date, timeZone == TSTimeZone.GMT ? DateTimeKind.Utc : DateTimeKind.Unspecified) },
                DoubleFields = doubleFields.ToArray(),
                DoubleValues = doubleValues.ToArray(),
                IntegerFields = integerFields.ToArray(),
                IntegerValues = integerValues.ToArray(),
                StringFields = new string[0],
                StringValues = new string[0]
            };
        }

        private static int BucketOf(DateTime date, TSIntervalType interval)
        {
            switch (interval)
            {
                case TSIntervalType.Weekly:
                    return (int)(date.AddDays(-(((int)date.DayOfWeek + 6) % 7)).Ticks / TimeSpan.TicksPerDay);
                case TSIntervalType.Monthly:
                    return date.Year * 12 + date.Month - 1;
                case TSIntervalType.Quarterly:
                    return date.Year * 4 + (date.Month - 1) / 3;
                default:
                    return date.Year;
            }
        }

        #endregion

        #region [ Views and feeds ]

        /// <summary>The view with that name (case-insensitive), or null.</summary>
        public static JObject FindView(string name)
        {
            return Items("views").FirstOrDefault(v => string.Equals((string)v["name"], name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>One record per (view, interval, fact) the stand-in serves for the instrument.</summary>
        public static TSViewListRecord[] ViewRecords(JObject instrument)
        {
            var bars = DailyBars(instrument);
            var start = bars.Count > 0 ? bars[0].Date : DateTime.MinValue;
            var end = bars.Count > 0 ? bars[bars.Count - 1].Date : DateTime.MinValue;
            var records = new List<TSViewListRecord>();

            foreach (var view in Items("views"))
            {
                var flags = TSViewFlags.None;
                foreach (var flag in view["flags"])
                    flags |= Parse<TSViewFlags>(flag);

                foreach (var interval in view["intervals"])
                {
                    foreach (JObject fact in view["facts"])
                    {
                        records.Add(new TSViewListRecord
                        {
                            Flags = (int)flags,
                            ViewName = (string)view["name"],
                            ViewShortDesc = (string)view["shortDescription"],
                            ViewLongDesc = (string)view["longDescription"],
                            IntervalType = Parse<TSIntervalType>(interval),
                            IntervalLength = 1,
                            FactName = (string)fact["name"],
                            FactDescription = (string)fact["description"],
                            FactStartTime = start,
                            FactEndTime = end,
                            FactType = Parse<TSDataType>(fact["type"]),
                            FactValueType = Parse<TSValueType>(fact["valueType"]),
                            FactScalingFactor = 1.0,
                            FactScaledDisplayedUnitsFormat = TSUnitFormat.Decimal,
                            FactScaledDisplayedUnitsDecimal = (int)fact["decimals"],
                            FactUnscaledDisplayedUnitsFormat = TSUnitFormat.Decimal,
                            FactUnscaledDisplayedUnitsDecimal = (int)fact["decimals"]
                        });
                    }
                }
            }
            return records.ToArray();
        }

        /// <summary>The feeds of the data file's "feeds" section, with their flags from "metadata"/"feedFlags".</summary>
        public static TSFeedRecord[] FeedRecords()
        {
            var records = new List<TSFeedRecord>();
            foreach (JObject feed in (JArray)DesktopData.Root["feeds"])
            {
                var name = (string)feed["name"];
                var flags = (TSFeedFlags)0;
                var flagNames = Metadata["feedFlags"]?[name];
                if (flagNames != null)
                    foreach (var flag in flagNames)
                        flags |= Parse<TSFeedFlags>(flag);

                records.Add(new TSFeedRecord
                {
                    SourceId = name,
                    Name = (string)feed["description"] ?? name,
                    State = string.Equals((string)feed["state"], "Up", StringComparison.OrdinalIgnoreCase),
                    Flags = (int)flags
                });
            }
            return records.ToArray();
        }

        /// <summary>True when the feed is empty (the default one) or one of the data file's feeds.</summary>
        public static bool IsKnownFeed(string feed)
        {
            return string.IsNullOrEmpty(feed) || FeedRecords().Any(f => string.Equals(f.SourceId, feed, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region [ Feed metadata lists ]

        /// <summary>The currencies of "metadata"/"currencies".</summary>
        public static TSAssetCurrencyRecord[] Currencies()
        {
            return Items("currencies").Select(c => new TSAssetCurrencyRecord
            {
                ShortName = (string)c["shortName"],
                LongName = (string)c["longName"],
                BaseCurrency = (string)c["baseCurrency"],
                BaseRelationType = Parse<TSAssetCurrencyBaseRelationType>(c["relation"]),
                BaseRelationFraction = (int)c["fraction"],
                BaseRelationMultiple = (int)c["multiple"],
                IsPrimary = (bool)c["isPrimary"],
                IsQuoted = (bool)c["isQuoted"],
                Ric = (string)c["ric"]
            }).ToArray();
        }

        /// <summary>The exchanges of "metadata"/"exchanges".</summary>
        public static TSAssetExchangeRecord[] Exchanges()
        {
            return Items("exchanges").Select(e => new TSAssetExchangeRecord
            {
                ShortName = (string)e["shortName"],
                LongName = (string)e["longName"],
                Suffix = (string)e["suffix"]
            }).ToArray();
        }

        /// <summary>The time zones of "metadata"/"timezones" (offsets in minutes).</summary>
        public static TSAssetTimezoneRecord[] Timezones()
        {
            return Items("timezones").Select(t => new TSAssetTimezoneRecord
            {
                ShortName = (string)t["shortName"],
                LongName = (string)t["longName"],
                GmtOffset = (int)t["gmtOffset"],
                HasSummerTime = t["summerStart"] != null,
                SummerOffset = (int?)t["summerOffset"] ?? 0,
                SummerStart = t["summerStart"] != null ? ToDate(t["summerStart"]) : DateTime.MinValue,
                SummerEnd = t["summerEnd"] != null ? ToDate(t["summerEnd"]) : DateTime.MinValue
            }).ToArray();
        }

        /// <summary>The units of "metadata"/"units".</summary>
        public static TSAssetUnitRecord[] Units()
        {
            return Items("units").Select(u => new TSAssetUnitRecord
            {
                UnitType = (int)u["unitType"],
                Category = Parse<TSAssetUnitCategory>(u["category"]),
                ShortName = (string)u["shortName"],
                LongName = (string)u["longName"],
                BaseType = (int)u["baseType"],
                Conversion = (double)u["conversion"]
            }).ToArray();
        }

        #endregion

        #region [ Instrument metadata ]

        /// <summary>The instrument's summary: names, exchange, currency, time zone, unit and market from the instrument,
        /// its exchange and its asset class ("metadata"/"assetClasses").</summary>
        public static TSAssetDataRecord AssetData(JObject instrument, string feed)
        {
            var exchange = ExchangeOf(instrument);
            var assetClass = Metadata["assetClasses"]?[(string)instrument["assetClass"] ?? ""] as JObject ?? new JObject();

            return new TSAssetDataRecord
            {
                Feed = string.IsNullOrEmpty(feed) ? (string)DesktopData.Root["feeds"][0]["name"] : feed,
                RicName = (string)instrument["ric"],
                LongName = (string)instrument["name"],
                LocalName = (string)instrument["fields"]?["DSPLY_NAME"] ?? (string)instrument["name"],
                Notes = "",
                Exchange = (string)instrument["exchange"],
                Currency = (string)instrument["currency"],
                TimeZone = exchange != null ? (string)exchange["timezone"] : "GMT",
                RecType = (int?)assetClass["recType"] ?? 0,
                Unit = (int?)assetClass["unit"] ?? 0,
                InstrumentType = assetClass["instrumentType"] != null ? Parse<TSInstrumentType>(assetClass["instrumentType"]) : TSInstrumentType.None,
                MarketType = assetClass["marketType"] != null ? Parse<TSMarketType>(assetClass["marketType"]) : TSMarketType.None,
                TradingUnitFormat = TSUnitFormat.Decimal,
                TradingUnitDecimal = (int?)assetClass["decimals"] ?? 2
            };
        }

        /// <summary>The trading sessions of the instrument's exchange, valid over the year of its bars.</summary>
        public static TSAssetTradingSessionRecord[] TradingSessions(JObject instrument)
        {
            var exchange = ExchangeOf(instrument);
            if (exchange == null || exchange["tradingSessions"] == null)
                return new TSAssetTradingSessionRecord[0];

            var bars = DailyBars(instrument);
            var fromDate = new DateTime(bars.Count > 0 ? bars[0].Date.Year : 2024, 1, 1);
            var toDate = fromDate.AddYears(1).AddDays(-1);

            return exchange["tradingSessions"].Select(s => new TSAssetTradingSessionRecord
            {
                TimeZone = (string)exchange["timezone"],
                PhaseName = (string)s["phase"],
                FromDate = fromDate,
                ToDate = toDate,
                FromDay = Parse<CyvaVio.Eikon.Ipc.DayOfWeek>(s["fromDay"]),
                ToDay = Parse<CyvaVio.Eikon.Ipc.DayOfWeek>(s["toDay"]),
                FromTime = fromDate + TimeSpan.Parse((string)s["fromTime"], CultureInfo.InvariantCulture),
                ToTime = fromDate + TimeSpan.Parse((string)s["toTime"], CultureInfo.InvariantCulture),
                IsSpecialTradingDay = false
            }).ToArray();
        }

        /// <summary>The whole-day holidays of the instrument's exchange.</summary>
        public static TSAssetHolidayRecord[] Holidays(JObject instrument)
        {
            var exchange = ExchangeOf(instrument);
            if (exchange == null || exchange["holidays"] == null)
                return new TSAssetHolidayRecord[0];

            return exchange["holidays"].Select(h => new TSAssetHolidayRecord
            {
                Start = ToDate(h),
                End = ToDate(h),
                IsWholeDay = true,
                Type = TSHolidayType.Feed
            }).ToArray();
        }

        /// <summary>The economic-data settings of "metadata"/"econData" (the same for every instrument).</summary>
        public static TSAssetEconDataRecord[] EconData()
        {
            return Items("econData").Select(e => new TSAssetEconDataRecord
            {
                BaseYear = (int)e["baseYear"],
                Consolidation = Parse<TSAssetEconDataConsolidation>(e["consolidation"]),
                Period = Parse<TSAssetEconDataPeriodicity>(e["period"]),
                AgencyPreliminaryId = (int)e["agencyId"],
                AgencyName = (string)e["agencyName"],
                IsAgencyPreliminary = (bool)e["isPreliminary"]
            }).ToArray();
        }

        /// <summary>The unit conversion factors of "metadata"/"conversions" (the same for every instrument).</summary>
        public static TSAssetConversionRecord[] Conversions()
        {
            return Items("conversions").Select(c => new TSAssetConversionRecord
            {
                SourceType = (int)c["sourceType"],
                DestinationType = (int)c["destinationType"],
                Factor = (double)c["factor"]
            }).ToArray();
        }

        #endregion

        #region [ Private helpers ]

        private static JObject Metadata
        {
            get { return DesktopData.Root["metadata"] as JObject ?? new JObject(); }
        }

        private static IEnumerable<JObject> Items(string section)
        {
            var items = Metadata[section] as JArray;
            return items == null ? Enumerable.Empty<JObject>() : items.OfType<JObject>();
        }

        private static JObject ExchangeOf(JObject instrument)
        {
            var name = (string)instrument["exchange"];
            return Items("exchanges").FirstOrDefault(e => string.Equals((string)e["shortName"], name, StringComparison.OrdinalIgnoreCase));
        }

        private static T Parse<T>(JToken token) where T : struct
        {
            return (T)Enum.Parse(typeof(T), (string)token, true);
        }

        private static DateTime ToDate(JToken token)
        {
            if (token.Type == JTokenType.Date)
                return ((DateTime)token).Kind == DateTimeKind.Local ? ((DateTime)token).ToUniversalTime() : (DateTime)token;
            return DateTime.Parse((string)token, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        #endregion
    }
}
