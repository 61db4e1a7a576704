using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
	/// <summary>
	/// Modes used in query parameters mostly used for open/close calendar boundaries.
	/// </summary>
	public enum TimeAndDateMode : int
	{
		GMT,
		UserLocalDate,
		UserLocalTime,
		UserLocalTimeAndDate
	}

	/// <summary>
	/// Serialized form of <see cref="TimeAndDateMode"/>.
	/// </summary>
	[ProtoContract]
	internal enum TimeAndDateModeDTO : int
	{
		[ProtoEnum(Name = "TimeAndDateModeDTO_GMT", Value = 0)]
		TimeAndDateModeDTO_GMT = 0,
		[ProtoEnum(Name = "TimeAndDateModeDTO_UserLocalDate", Value = 1)]
		TimeAndDateModeDTO_UserLocalDate = 1,
		[ProtoEnum(Name = "TimeAndDateModeDTO_UserLocalTime", Value = 2)]
		TimeAndDateModeDTO_UserLocalTime = 2,
		[ProtoEnum(Name = "TimeAndDateModeDTO_UserLocalTimeAndDate", Value = 3)]
		TimeAndDateModeDTO_UserLocalTimeAndDate = 3
	}

	/// <summary>
	/// State of the UDAP service.
	/// </summary>
	public enum UdapServiceState : int
	{
		None = 0,
		Online = 1,
		Offline = 2,
		LocalMode = 3,
		Closing = 4,
		Error = 5
	}

	/// <summary>
	/// Serialized form of <see cref="UdapServiceState"/>.
	/// </summary>
	[ProtoContract]
	internal enum UdapServiceStateDTO : int
	{
		[ProtoEnum(Name = "UdapServiceStateDTO_None", Value = 0)]
		UdapServiceStateDTO_None = 0,
		[ProtoEnum(Name = "UdapServiceStateDTO_Online", Value = 1)]
		UdapServiceStateDTO_Online = 1,
		[ProtoEnum(Name = "UdapServiceStateDTO_Offline", Value = 2)]
		UdapServiceStateDTO_Offline = 2,
		[ProtoEnum(Name = "UdapServiceStateDTO_LocalMode", Value = 3)]
		UdapServiceStateDTO_LocalMode = 3,
		[ProtoEnum(Name = "UdapServiceStateDTO_Closing", Value = 4)]
		UdapServiceStateDTO_Closing = 4,
		[ProtoEnum(Name = "UdapServiceStateDTO_Error", Value = 5)]
		UdapServiceStateDTO_Error = 5
	}
}
