/*
 * Kind of change for an order-book key, with a protobuf DTO twin. Both enums have matching
 * implicit values, from None = 0 through Changed = 3.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum OrderBookKeyUpdateType
    {
        None,
        Added,
        Removed, 
        Changed
    }
    [ProtoBuf.ProtoContract]
internal enum OrderBookKeyUpdateTypeDTO
{
    [ProtoBuf.ProtoEnum()]
    OrderBookKeyUpdateTypeDTO_None, 
    [ProtoBuf.ProtoEnum()]
    OrderBookKeyUpdateTypeDTO_Added, 
    [ProtoBuf.ProtoEnum()]
    OrderBookKeyUpdateTypeDTO_Removed, 
    [ProtoBuf.ProtoEnum()]
    OrderBookKeyUpdateTypeDTO_Changed
}
}
