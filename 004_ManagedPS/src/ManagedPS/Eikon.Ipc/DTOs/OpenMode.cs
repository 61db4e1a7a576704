/*
 * Public open mode enum with a protobuf-serialized internal twin whose members have the same
 * implicit values.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum OpenMode
    {
        Normal, 
        Snapshot
    }
    [ProtoBuf.ProtoContract]
internal enum OpenModeDTO
{
    [ProtoBuf.ProtoEnum()]
    OpenModeDTO_Normal, 
    [ProtoBuf.ProtoEnum()]
    OpenModeDTO_Snapshot
}
}
