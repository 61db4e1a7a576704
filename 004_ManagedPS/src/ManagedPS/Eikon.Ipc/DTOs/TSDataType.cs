/*
 * Value type of a time-series field, with a protobuf DTO twin. Both use implicit values None = 0,
 * Unknown = 1, Integer = 2, Real = 3, DateTime = 4 and String = 5.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum TSDataType
    {
        None, 
        Unknown,
        Integer,
        Real,
        DateTime,
        String,
    }
    [ProtoBuf.ProtoContract]
internal enum TSDataTypeDTO
{
    [ProtoBuf.ProtoEnum()]
    TSDataTypeDTO_None, 
    [ProtoBuf.ProtoEnum()]
    TSDataTypeDTO_Unknown, 
    [ProtoBuf.ProtoEnum()]
    TSDataTypeDTO_Integer, 
    [ProtoBuf.ProtoEnum()]
    TSDataTypeDTO_Real, 
    [ProtoBuf.ProtoEnum()]
    TSDataTypeDTO_DateTime, 
    [ProtoBuf.ProtoEnum()]
    TSDataTypeDTO_String,
}
}
