using System;
using ProtoBuf;

namespace CyvaVio.Eikon.Ipc 
{
               
    /// <summary>
    /// Interval types for time series data.
    /// </summary>
	public enum TSIntervalType : int
	{
        /// <summary>No interval type has been requested.</summary>
        None = 0,

        /// <summary>A non-bucketed tick-by-tick type of data. This type of data is characteristic of historical quote and/or trade data.</summary>
        Tick = 1,

        /// <summary>Calendar minute bars.</summary>
        Minute = 2,

        /// <summary>Business day bars.</summary>
        Daily = 3,

        /// <summary>Weekly bars.</summary>
        Weekly = 4,

        /// <summary>Monthly bars.</summary>
        Monthly = 5,

        /// <summary>Quarterly bars.</summary>
        Quarterly = 6,

        /// <summary>Yearly bars.</summary>
        Yearly = 7,

        /// <summary>Signifies that time series only contains trades.</summary>
        TAS = 8,

        /// <summary>Signifies that time series only contains quotes.</summary>
        TAQ = 9,

        /// <summary>Signifies that time series contains both trades and quotes.</summary>
        TASTAQ = 10,

        /// <summary>Signifies that time series contains only corrections.</summary>
        Corrections = 11
	};

    /// <summary>
    /// Serialized form of <see cref="TSIntervalType"/>.
    /// </summary>
    [ProtoContract]
    internal enum TSIntervalTypeDTO : int
    {
        [ProtoEnum(Name = "TSIntervalTypeDTO_None", Value = 0)]
        TSIntervalTypeDTO_None = 0,

        [ProtoEnum(Name = "TSIntervalTypeDTO_Tick", Value = 1)]
        TSIntervalTypeDTO_Tick = 1,

        [ProtoEnum(Name = "TSIntervalTypeDTO_Minute", Value = 2)]
        TSIntervalTypeDTO_Minute = 2,

        [ProtoEnum(Name = "TSIntervalTypeDTO_Daily", Value = 3)]
        TSIntervalTypeDTO_Daily = 3,

        [ProtoEnum(Name = "TSIntervalTypeDTO_Weekly", Value = 4)]
        TSIntervalTypeDTO_Weekly = 4,

        [ProtoEnum(Name = "TSIntervalTypeDTO_Monthly", Value = 5)]
        TSIntervalTypeDTO_Monthly = 5,

        [ProtoEnum(Name = "TSIntervalTypeDTO_Quarterly", Value = 6)]
        TSIntervalTypeDTO_Quarterly = 6,

        [ProtoEnum(Name = "TSIntervalTypeDTO_Yearly", Value = 7)]
        TSIntervalTypeDTO_Yearly = 7,

        [ProtoEnum(Name = "TSIntervalTypeDTO_TAS", Value = 8)]
        TSIntervalTypeDTO_TAS = 8,

        [ProtoEnum(Name = "TSIntervalTypeDTO_TAQ", Value = 9)]
        TSIntervalTypeDTO_TAQ = 9,

        [ProtoEnum(Name = "TSIntervalTypeDTO_TASTAQ", Value = 10)]
        TSIntervalTypeDTO_TASTAQ = 10,

        [ProtoEnum(Name = "TSIntervalTypeDTO_Corrections", Value = 11)]
        TSIntervalTypeDTO_Corrections = 11
    };

    /// <summary>
    /// Defines the array of flags to ask for specific value type in timeseries data request
    /// </summary>
    [Flags]
    public enum TSViewFlags : int
    {
        /// <summary>Default value fro flags not requiring anything</summary>
        None = 0,

        /// <summary>Returns default view for an instument.</summary>
        Default = 1,

        /// <summary>Returns the default view for Price.</summary>
        DefaultPrice = 1 << 1,

        /// <summary>Returns the default view for Yield.</summary>
        DefaultYield = 1 << 2,

        /// <summary>Returns the only stored data for PriceAdj and YieldAdj.</summary>
        Stored = 1 << 3,

        /// <summary>Returns the raw data without any decimal or base conversions.</summary>
        Raw = 1 << 4 ,
    };

    /// <summary>
	/// Mode used in query parameters (mostly used for open/close calendar boundaries).
	/// </summary>
	public enum TSTimeZone : int
	{
		/// <summary>Use the local time zone.</summary>
		Local,

		/// <summary>Use the GMT time zone.</summary>
		GMT,

		/// <summary>Use the current user's time zone.</summary>
		User
	};

    /// <summary>
    /// Serialized form of <see cref="TSTimeZone"/>.
    /// </summary>
    [ProtoContract]
    internal enum TSTimeZoneDTO : int
    {
        [ProtoEnum(Name = "TSTimeZoneDTO_Local", Value = 0)]
        TSTimeZoneDTO_Local = 0,

        [ProtoEnum(Name = "TSTimeZoneDTO_GMT", Value = 1)]
        TSTimeZoneDTO_GMT = 1,

        [ProtoEnum(Name = "TSTimeZoneDTO_User", Value = 2)]
        TSTimeZoneDTO_User = 2
    };
}
