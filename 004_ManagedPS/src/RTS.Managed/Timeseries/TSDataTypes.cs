/*
 * Defines public enums for time series market categories, request status, instrument types, unit
 * formats and value types. Each is paired with an internal ProtoContract DTO enum used for
 * protobuf serialization. Each DTO member has the same numeric value as the public member in the
 * same position, so an integer cast maps one to its counterpart. The ProtoEnum names and values
 * fix what goes on the wire. Adding or reordering a public member without the same change to its
 * DTO breaks that correspondence.
 */
using System;
using ProtoBuf;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc
{
	/// <summary>
	/// Categories of markets. Convencience mapping of markets
	/// </summary>
	public enum TSMarketType : int
	{
		/// <summary>
		/// Explicit values 0 to 12 cover the categories and None sits last at 13 rather than 0, so
		/// default(TSMarketType) is Forex, not None.
		/// </summary>
		Forex       = 0,       
		Moneymkts   = 1,
		TreasDebt   = 2,
		SovDebt     = 3,
		MortgageDebt= 4,
		CorpDebt    = 5,
		Equity      = 6,
		EquityLinked= 7,
		Energy      = 8,
		CommodS     = 9,
		CommodB     = 10,
		CommodP     = 11,
		CommodG     = 12,
        /// <summary>
        /// None at 13 must stay equal to TSMarketTypeDTO_None below for a cast between the enums to
        /// map it correctly.
        /// </summary>
        None        = 13
	}

	/// <summary>
	/// Serialized form of <see cref="TSMarketType"/>.
	/// </summary>
	[ProtoContract]
	internal enum TSMarketTypeDTO : int
	{
		/// <summary>
		/// Each Value equals the matching TSMarketType number, e.g. CorpDebt 5 and
		/// TSMarketTypeDTO_CorpDebt 5; a cast between the two enums relies on this.
		/// </summary>
		[ProtoEnum(Name = "TSMarketTypeDTO_Forex", Value = 0)]
		TSMarketTypeDTO_Forex = 0,
		[ProtoEnum(Name = "TSMarketTypeDTO_Moneymkts", Value = 1)]
		TSMarketTypeDTO_Moneymkts = 1,
		[ProtoEnum(Name = "TSMarketTypeDTO_TreasDebt", Value = 2)]
		TSMarketTypeDTO_TreasDebt = 2,
		[ProtoEnum(Name = "TSMarketTypeDTO_SovDebt", Value = 3)]
		TSMarketTypeDTO_SovDebt = 3,
		[ProtoEnum(Name = "TSMarketTypeDTO_MortgageDebt", Value = 4)]
		TSMarketTypeDTO_MortgageDebt = 4,
		[ProtoEnum(Name = "TSMarketTypeDTO_CorpDebt", Value = 5)]
		TSMarketTypeDTO_CorpDebt = 5,
		[ProtoEnum(Name = "TSMarketTypeDTO_Equity", Value = 6)]
		TSMarketTypeDTO_Equity = 6,
		[ProtoEnum(Name = "TSMarketTypeDTO_EquityLinked", Value = 7)]
		TSMarketTypeDTO_EquityLinked = 7,
		[ProtoEnum(Name = "TSMarketTypeDTO_Energy", Value = 8)]
		TSMarketTypeDTO_Energy = 8,
		[ProtoEnum(Name = "TSMarketTypeDTO_CommodS", Value = 9)]
		TSMarketTypeDTO_CommodS = 9,
		[ProtoEnum(Name = "TSMarketTypeDTO_CommodB", Value = 10)]
		TSMarketTypeDTO_CommodB = 10,
		[ProtoEnum(Name = "TSMarketTypeDTO_CommodP", Value = 11)]
		TSMarketTypeDTO_CommodP = 11,
		[ProtoEnum(Name = "TSMarketTypeDTO_CommodG", Value = 12)]
		TSMarketTypeDTO_CommodG = 12,
		/// <summary>
		/// Keeping None at 13 here mirrors the public enum, where None is also the last member.
		/// </summary>
		[ProtoEnum(Name = "TSMarketTypeDTO_None", Value = 13)]
		TSMarketTypeDTO_None = 13
	}

	/// <summary>
	/// Status of the request.
	/// </summary>
	public enum TSRequestStatus : int
	{
		/// <summary>Request status has not been set.</summary>
		None,

		/// <summary>The data is live.</summary>
		Live,

		/// <summary>The data is stale.</summary>
		Stale,

		/// <summary>The data is closed.</summary>
		Closed,

		/// <summary>The data needs to be reloaded.</summary>
		Reload,

		/// <summary>The data is blending.</summary>
		Blending,
		
        /// <summary>The data is partial i.e mix of live data and historic</summary>
        PartialData,

        /// <summary>Request load failed</summary>
        LoadFailed,

        /// <summary>Request for instrument was not permissioned</summary>
        NotPermissioned,

        /// <summary>Asset load has partly failed </summary>
        LoadPartial
	}

	/// <summary>
	/// Serialized form of <see cref="TSRequestStatus"/>.
	/// </summary>
	[ProtoContract]
	internal enum TSRequestStatusDTO : int
	{
		/// <summary>
		/// TSRequestStatus members have implicit values counting from 0, so None is 0 through
		/// LoadPartial at 9; these explicit DTO values restate that order.
		/// </summary>
		[ProtoEnum(Name = "TSRequestStatusDTO_None", Value = 0)]
		TSRequestStatusDTO_None = 0,
		[ProtoEnum(Name = "TSRequestStatusDTO_Live", Value = 1)]
		TSRequestStatusDTO_Live = 1,
		[ProtoEnum(Name = "TSRequestStatusDTO_Stale", Value = 2)]
		TSRequestStatusDTO_Stale = 2,
		[ProtoEnum(Name = "TSRequestStatusDTO_Closed", Value = 3)]
		TSRequestStatusDTO_Closed = 3,
		[ProtoEnum(Name = "TSRequestStatusDTO_Reload", Value = 4)]
		TSRequestStatusDTO_Reload = 4,
		[ProtoEnum(Name = "TSRequestStatusDTO_Blending", Value = 5)]
		TSRequestStatusDTO_Blending = 5,
		[ProtoEnum(Name = "TSRequestStatusDTO_PartialData", Value = 6)]
		TSRequestStatusDTO_PartialData = 6,
		[ProtoEnum(Name = "TSRequestStatusDTO_LoadFailed", Value = 7)]
		TSRequestStatusDTO_LoadFailed = 7,
		[ProtoEnum(Name = "TSRequestStatusDTO_NotPermissioned", Value = 8)]
		TSRequestStatusDTO_NotPermissioned = 8,
		/// <summary>
		/// A status appended to TSRequestStatus would get the next implicit value, 10, and needs a
		/// DTO member with Value 10 to round-trip.
		/// </summary>
		[ProtoEnum(Name = "TSRequestStatusDTO_LoadPartial", Value = 9)]
		TSRequestStatusDTO_LoadPartial = 9
	}

    /// <summary>
    /// Instrument types.
    /// </summary>
    public enum TSInstrumentType : int
    {
        /// <summary>
        /// Only Cash has an explicit value and the rest count up from it, so CashOpt is 1, Futures
        /// is 4 and None is 13.
        /// </summary>
        Cash = 0,
        CashOpt,
        MarketIndex,
        SpreadData,
        Futures,
        FuturesOpt,
        MarketStats,
        Fund,
        TimeSeriesData,
        LinkedRecord,
        LargePG,
        SmallMonPG,
        SmallNonMonPG,
        /// <summary>
        /// Because None is last at 13, default(TSInstrumentType) is Cash; inserting a member above
        /// None shifts None's value and breaks the match with the DTO.
        /// </summary>
        None  // if a null instance needs to be passed as a parameter
    }

    /// <summary>
    /// Serialized form of <see cref="TSInstrumentType"/>.
    /// </summary>
    [ProtoContract]
    internal enum TSInstrumentTypeDTO : int
    {
        /// <summary>
        /// Values 0 to 13 restate the implicit numbering of TSInstrumentType, member for member.
        /// </summary>
        [ProtoEnum(Name = "TSInstrumentTypeDTO_Cash", Value = 0)]
        TSInstrumentTypeDTO_Cash = 0,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_CashOpt", Value = 1)]
        TSInstrumentTypeDTO_CashOpt = 1,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_MarketIndex", Value = 2)]
        TSInstrumentTypeDTO_MarketIndex = 2,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_SpreadData", Value = 3)]
        TSInstrumentTypeDTO_SpreadData = 3,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_Futures", Value = 4)]
        TSInstrumentTypeDTO_Futures = 4,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_FuturesOpt", Value = 5)]
        TSInstrumentTypeDTO_FuturesOpt = 5,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_MarketStats", Value = 6)]
        TSInstrumentTypeDTO_MarketStats = 6,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_Fund", Value = 7)]
        TSInstrumentTypeDTO_Fund = 7,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_TimeSeriesData", Value = 8)]
        TSInstrumentTypeDTO_TimeSeriesData = 8,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_LinkedRecord", Value = 9)]
        TSInstrumentTypeDTO_LinkedRecord = 9,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_LargePG", Value = 10)]
        TSInstrumentTypeDTO_LargePG = 10,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_SmallMonPG", Value = 11)]
        TSInstrumentTypeDTO_SmallMonPG = 11,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_SmallNonMonPG", Value = 12)]
        TSInstrumentTypeDTO_SmallNonMonPG = 12,
        [ProtoEnum(Name = "TSInstrumentTypeDTO_None", Value = 13)]
        TSInstrumentTypeDTO_None = 13
    }

    /// <summary>
    /// Unit formats
    /// </summary>
    public enum TSUnitFormat : int
    {
        /// <summary>
        /// None and Unknown are explicit; Fraction and Decimal follow implicitly as 2 and 3.
        /// </summary>
        None = 0,
        Unknown = 1,
        Fraction,
        Decimal
    }

    /// <summary>
    /// Serialized form of <see cref="TSUnitFormat"/>.
    /// </summary>
    [ProtoContract]
    internal enum TSUnitFormatDTO : int
    {
        /// <summary>
        /// Mirrors TSUnitFormat value for value, 0 to 3.
        /// </summary>
        [ProtoEnum(Name = "TSUnitFormatDTO_None", Value = 0)]
        TSUnitFormatDTO_None = 0,
        [ProtoEnum(Name = "TSUnitFormatDTO_Unknown", Value = 1)]
        TSUnitFormatDTO_Unknown = 1,
        [ProtoEnum(Name = "TSUnitFormatDTO_Fraction", Value = 2)]
        TSUnitFormatDTO_Fraction = 2,
        [ProtoEnum(Name = "TSUnitFormatDTO_Decimal", Value = 3)]
        TSUnitFormatDTO_Decimal = 3
    }

    /// <summary>
    /// Defines value types
    /// </summary>
    public enum TSValueType : int
    {
        /// <summary>
        /// None is 0 and the rest count up implicitly, from Unknown at 1 through Yield at 8; the
        /// trailing comma after Yield adds no member.
        /// </summary>
        None = 0,
        Unknown,
        Discount,
        OpenInterest,
        Price,
        Rate,
        Turnover,
        Volume,
        Yield,
    }

    /// <summary>
    /// Serialized form of <see cref="TSValueType"/>.
    /// </summary>
    [ProtoContract]
    internal enum TSValueTypeDTO : int
    {
        /// <summary>
        /// Values 0 to 8 must track the implicit numbering of TSValueType, e.g. Price is 4 and
        /// Volume is 7 in both.
        /// </summary>
        [ProtoEnum(Name = "TSValueTypeDTO_None", Value = 0)]
        TSValueTypeDTO_None = 0,
        [ProtoEnum(Name = "TSValueTypeDTO_Unknown", Value = 1)]
        TSValueTypeDTO_Unknown = 1,
        [ProtoEnum(Name = "TSValueTypeDTO_Discount", Value = 2)]
        TSValueTypeDTO_Discount = 2,
        [ProtoEnum(Name = "TSValueTypeDTO_OpenInterest", Value = 3)]
        TSValueTypeDTO_OpenInterest = 3,
        [ProtoEnum(Name = "TSValueTypeDTO_Price", Value = 4)]
        TSValueTypeDTO_Price = 4,
        [ProtoEnum(Name = "TSValueTypeDTO_Rate", Value = 5)]
        TSValueTypeDTO_Rate = 5,
        [ProtoEnum(Name = "TSValueTypeDTO_Turnover", Value = 6)]
        TSValueTypeDTO_Turnover = 6,
        [ProtoEnum(Name = "TSValueTypeDTO_Volume", Value = 7)]
        TSValueTypeDTO_Volume = 7,
        [ProtoEnum(Name = "TSValueTypeDTO_Yield", Value = 8)]
        TSValueTypeDTO_Yield = 8
    }
}
