using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
	/// <summary>
	/// Defines the type of TAS filter to apply to time series requests
	/// </summary>
	public enum TasFilterType : int
	{
        /// <summary>A qualifier to include.</summary>
        IncludeQualifier = 0,

        /// <summary>A qualifier to exclude.</summary>
        ExcludeQualifier,

        /// <summary>Exclude all qualifiers.</summary>
        ExcludeAllQualifiers,

        /// <summary>Sets a maximum trade price. Records with a price greater than this will be excluded.</summary>
        SetMaxValue,

        /// <summary>Sets a minimum trade price. Records with a price smaller than this will be excluded.</summary>
        SetMinValue,

        /// <summary>Include a specified source</summary>
        IncludeSource,

        /// <summary>Exclude a specified source</summary>
        ExcludeSource,

        /// <summary>Exclude all sources</summary>
        ExcludeAllSources,

        /// <summary>Exclude records that are outside of the currently trading sessions</summary>
        OutOfSessionRecords
	}

	/// <summary>
	/// Serialized form of <see cref="TasFilterType"/>.
	/// </summary>
	[ProtoContract]
	internal enum TasFilterTypeDTO : int
	{
		[ProtoEnum(Name = "TasFilterTypeDTO_IncludeQualifier", Value = 0)]
		TasFilterTypeDTO_IncludeQualifier = 0,
		[ProtoEnum(Name = "TasFilterTypeDTO_ExcludeQualifier", Value = 1)]
		TasFilterTypeDTO_ExcludeQualifier = 1,
		[ProtoEnum(Name = "TasFilterTypeDTO_ExcludeAllQualifiers", Value = 2)]
		TasFilterTypeDTO_ExcludeAllQualifiers = 2,
		[ProtoEnum(Name = "TasFilterTypeDTO_SetMaxValue", Value = 3)]
		TasFilterTypeDTO_SetMaxValue = 3,
		[ProtoEnum(Name = "TasFilterTypeDTO_SetMinValue", Value = 4)]
		TasFilterTypeDTO_SetMinValue = 4,
		[ProtoEnum(Name = "TasFilterTypeDTO_IncludeSource", Value = 5)]
		TasFilterTypeDTO_IncludeSource = 5,
		[ProtoEnum(Name = "TasFilterTypeDTO_ExcludeSource", Value = 6)]
		TasFilterTypeDTO_ExcludeSource = 6,
		[ProtoEnum(Name = "TasFilterTypeDTO_ExcludeAllSources", Value = 7)]
		TasFilterTypeDTO_ExcludeAllSources = 7,
		[ProtoEnum(Name = "TasFilterTypeDTO_OutOfSessionRecords", Value = 8)]
		TasFilterTypeDTO_OutOfSessionRecords = 8
	}
}
