/*
 * Protobuf form of TSAssetDataRecord, the widest record in this set with nineteen members,
 * converted in both directions by a one-to-one member copy. Strings, ints and DateTimes pass as
 * they are, while the three enum members cross by numeric cast between their DTO and API types.
 * Each ProtoMember number fixes a field's position in the serialized stream, so a new member needs
 * a new, unused number and must not reuse any of 1 to 19.
 */
using System;

using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSAssetDataRecordDTO
    {
        [ProtoMember(1)]
        internal string Feed { get; set; }
        [ProtoMember(2)]
        internal string LongName { get; set; }
        [ProtoMember(3)]
        internal int RecType { get; set; }
        [ProtoMember(4)]
        internal string Notes { get; set; }
        [ProtoMember(5)]
        internal string Exchange { get; set; }
        [ProtoMember(6)]
        internal string Currency { get; set; }
        [ProtoMember(7)]
        internal string TimeZone { get; set; }
        [ProtoMember(8)]
        internal int Unit { get; set; }
        /// <summary>
        /// Maturity and Expiry are copied as whole DateTime values, Kind included; no time zone
        /// conversion happens here.
        /// </summary>
        [ProtoMember(9)]
        internal DateTime Maturity { get; set; }
        [ProtoMember(10)]
        internal DateTime Expiry { get; set; }
        [ProtoMember(11)]
        internal int BondType { get; set; }
        /// <summary>
        /// InstrumentType, MarketType and TradingUnitFormat each rely on their DTO enum having the
        /// same numeric values as the API enum, since the casts in both methods translate by
        /// number, not by name.
        /// </summary>
        [ProtoMember(12)]
        internal TSInstrumentTypeDTO InstrumentType { get; set; }
        [ProtoMember(13)]
        internal TSMarketTypeDTO MarketType { get; set; }
        [ProtoMember(14)]
        internal string LocalName { get; set; }
        [ProtoMember(15)]
        internal int LanguageId { get; set; }
        [ProtoMember(16)]
        internal int TradingUnitDecimal { get; set; }
        [ProtoMember(17)]
        internal int TradingUnitFraction { get; set; }
        [ProtoMember(18)]
        internal TSUnitFormatDTO TradingUnitFormat { get; set; }
        [ProtoMember(19)]
        internal string RicName { get; set; }
        /// <summary>
        /// Returns a fresh API object on each call; the new object shares string references with
        /// this DTO but no other state.
        /// </summary>
        internal TSAssetDataRecord ConvertToAPIObject()
        {
            return new TSAssetDataRecord
            {
				Feed = Feed,
				LongName = LongName,
				RecType = RecType,
				Notes = Notes,
				Exchange = Exchange,
				Currency = Currency,
				TimeZone = TimeZone,
				Unit = Unit,
				Maturity = Maturity,
				Expiry = Expiry,
				BondType = BondType,
				InstrumentType = (TSInstrumentType)InstrumentType,
				MarketType = (TSMarketType)MarketType,
				LocalName = LocalName,
				LanguageId = LanguageId,
				TradingUnitDecimal = TradingUnitDecimal,
				TradingUnitFraction = TradingUnitFraction,
				TradingUnitFormat = (TSUnitFormat)TradingUnitFormat,
				RicName = RicName,
            };
        }
        /// <summary>
        /// Reads every member of toBeCopied directly, so a null argument throws
        /// NullReferenceException before any object is built.
        /// </summary>
        internal static TSAssetDataRecordDTO CreateDTOObjectFromAPIObject(TSAssetDataRecord toBeCopied)
        {
            return new TSAssetDataRecordDTO
            {
				Feed = toBeCopied.Feed,
				LongName = toBeCopied.LongName,
				RecType = toBeCopied.RecType,
				Notes = toBeCopied.Notes,
				Exchange = toBeCopied.Exchange,
				Currency = toBeCopied.Currency,
				TimeZone = toBeCopied.TimeZone,
				Unit = toBeCopied.Unit,
				Maturity = toBeCopied.Maturity,
				Expiry = toBeCopied.Expiry,
				BondType = toBeCopied.BondType,
				InstrumentType = (TSInstrumentTypeDTO)toBeCopied.InstrumentType,
				MarketType = (TSMarketTypeDTO)toBeCopied.MarketType,
				LocalName = toBeCopied.LocalName,
				LanguageId = toBeCopied.LanguageId,
				TradingUnitDecimal = toBeCopied.TradingUnitDecimal,
				TradingUnitFraction = toBeCopied.TradingUnitFraction,
				TradingUnitFormat = (TSUnitFormatDTO)toBeCopied.TradingUnitFormat,
				RicName = toBeCopied.RicName,
            };
         }
   }

}
