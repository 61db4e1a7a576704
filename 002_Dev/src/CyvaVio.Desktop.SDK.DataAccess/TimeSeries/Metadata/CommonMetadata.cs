/*
 * Holds the descriptive metadata of one time series as an immutable object. It can be built
 * directly or from an IPC asset data record. In that case the enum-like record values are
 * converted through extension methods, and the three trading-unit values are merged into one
 * DisplayUnit. Each field is readonly, set once in the constructor and exposed through a get-only
 * property. Identity rests on the RIC name alone: equality, hashing and both operators ignore
 * every other field.
 */
using System;
using System.Diagnostics;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    /// <summary>
    /// The debugger shows only RicName and Feed, which are the fields that usually tell series
    /// apart while debugging.
    /// </summary>
    [DebuggerDisplay("Ric:{RicName} Feed:{Feed}")]
    public class CommonMetadata
    {
        private readonly int bondType;
        private readonly string currency;
        private readonly string exchange;
        private readonly DateTime expiry;
        private readonly string feed;
        private readonly InstrumentType instrumentType;
        private readonly int languageId;
        private readonly string languageName;
        private readonly string longName;
        private readonly MarketSector marketSector;
        private readonly DateTime maturity;
        private readonly string notes;
        private readonly int recType;
        /// <summary>
        /// This is the only field read by Equals and GetHashCode, so it defines the identity of an
        /// instance.
        /// </summary>
        private readonly string ricName;
        private readonly string timezone;
        private readonly DisplayUnit tradingUnit;
        private readonly int unit;

        public CommonMetadata(string feed, string longName, int recType, string notes, string exchange,
            string currency, string timezone, int unit, DateTime maturity, DateTime expiry, int bondType,
            InstrumentType instrumentType, MarketSector marketSector, string languageName, int languageId,
            DisplayUnit tradingUnit, string ricName)
        {
            this.feed = feed;
            this.longName = longName;
            this.recType = recType;
            this.notes = notes;
            this.exchange = exchange;
            this.currency = currency;
            this.timezone = timezone;
            this.unit = unit;
            this.maturity = maturity;
            this.expiry = expiry;
            this.bondType = bondType;
            this.instrumentType = instrumentType;
            this.marketSector = marketSector;
            this.languageName = languageName;
            this.languageId = languageId;
            this.tradingUnit = tradingUnit;
            this.ricName = ricName;
        }

        /// <summary>
        /// Arguments are positional, and several neighbours are plain strings or ints, so swapping
        /// two of them compiles silently. The record's LocalName feeds LanguageName. MarketType
        /// becomes MarketSector. TradingUnitFormat, TradingUnitDecimal and TradingUnitFraction are
        /// combined, in that order, into one DisplayUnit.
        /// </summary>
        internal CommonMetadata(TSAssetDataRecord record)
            : this(record.Feed, record.LongName, record.RecType, record.Notes, record.Exchange, record.Currency,
                   record.TimeZone, record.Unit, record.Maturity, record.Expiry, record.BondType,
                   record.InstrumentType.ToInstrumentType(), record.MarketType.ToMarketSector(), record.LocalName,
                   record.LanguageId,
                   new DisplayUnit(record.TradingUnitFormat.ToUnitFormats(), record.TradingUnitDecimal,
                                   record.TradingUnitFraction), record.RicName)
        {
        }

        public int BondType
        {
            get
            {
                return bondType;
            }
        }

        public string Currency
        {
            get
                {
                    return currency;
                }
        }

        public string Exchange
        {
            get
            {
                return exchange;
            }
        }

        public DateTime Expiry
        {
            get
            {
                return expiry;
            }
        }

        public string Feed
        {
            get
            {
                return feed;
            }
        }

        public InstrumentType InstrumentType
        {
            get
            {
                return instrumentType;
            }
        }

        public int LanguageId
        {
            get
            {
                return languageId;
            }
        }

        public string LanguageName
        {
            get
            {
                return languageName;
            }
        }

        /// <summary>Gets a description of the time series.</summary>
        /// <returns>String containing the description.</returns>
        public string LongName
        {
            get
            {
                return longName;
            }
        }

        public MarketSector MarketSector
        {
            get
            {
                return marketSector;
            }
        }

        public DateTime Maturity
        {
            get
            {
                return maturity;
            }
        }

        public string Notes
        {
            get
            {
                return notes;
            }
        }

        public int RecType
        {
            get
            {
                return recType;
            }
        }

        public string RicName
        {
            get
            {
                return ricName;
            }
        }

        public string TimeZone
        {
            get
            {
                return timezone;
            }
        }

        public DisplayUnit TradingUnit
        {
            get
            {
                return tradingUnit;
            }
        }

        public int Unit
        {
            get
            {
                return unit;
            }
        }

        /// <summary>
        /// The static object.Equals returns true for the same reference, including two nulls, and
        /// false if only one side is null. Otherwise it calls the virtual override below, so the
        /// operators never throw on null.
        /// </summary>
        public static bool operator !=(CommonMetadata left, CommonMetadata right)
        {
            return !Equals(left, right);
        }

        public static bool operator ==(CommonMetadata left, CommonMetadata right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// The exact runtime types must match, so a subclass instance never equals a base instance,
        /// even when both have the same RIC name.
        /// </summary>
        public override bool Equals(object obj)
        {
                if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
                if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((CommonMetadata) obj);
        }

        /// <summary>
        /// The hash comes only from the RIC name, so equal instances always get equal hashes. A
        /// null RIC name hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return ricName != null
                       ? ricName.GetHashCode()
                       : 0;
        }

        /// <summary>
        /// string.Equals is ordinal and case-sensitive, and two null RIC names count as equal. For
        /// example, two records with RicName "X" but different feeds or long names compare equal.
        /// </summary>
        protected bool Equals(CommonMetadata other)
        {
            return !ReferenceEquals(null, other) && string.Equals(ricName, other.ricName);
        }
    }
}
