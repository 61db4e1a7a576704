/*
 * Protobuf contract enum for holiday types; its ProtoEnum names and values fix the encoding, so
 * changing them breaks existing data.
 */
using ProtoBuf;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc
{
    /// <summary>
	/// Serialized holiday type definition.
	/// </summary>
	[ProtoContract]
	internal enum TSHolidayTypeDTO : int
	{
		[ProtoEnum(Name = "TSHolidayTypeDTO_Feed", Value = 0)]
		TSHolidayTypeDTO_Feed = 0,
		[ProtoEnum(Name = "TSHolidayTypeDTO_User", Value = 1)]
		TSHolidayTypeDTO_User = 1
	}
}
