/*
 * Service up/down state with a protobuf DTO twin. Both number their members Unknown = 0, Up = 1
 * and Down = 2.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum ServiceState
    {
        Unknown, 
        Up, 
        Down
    }
    [ProtoBuf.ProtoContract]
internal enum ServiceStateDTO
{
    [ProtoBuf.ProtoEnum()]
    ServiceStateDTO_Unknown, 
    [ProtoBuf.ProtoEnum()]
    ServiceStateDTO_Up, 
    [ProtoBuf.ProtoEnum()]
    ServiceStateDTO_Down
}
}
