/*
 * Kind of asset list, as a public enum and a protobuf DTO twin with matching values None = 0
 * through Unit = 4. The four non-None kinds share names with the single-record asset callbacks.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum TSAssetListRequestType
    {
        None,
        Currency,
        Exchange,
        Timezone,
        Unit,
    }
    [ProtoBuf.ProtoContract]
internal enum TSAssetListRequestTypeDTO
{
    [ProtoBuf.ProtoEnum()]
    TSAssetListRequestTypeDTO_None, 
    [ProtoBuf.ProtoEnum()]
    TSAssetListRequestTypeDTO_Currency, 
    [ProtoBuf.ProtoEnum()]
    TSAssetListRequestTypeDTO_Exchange, 
    [ProtoBuf.ProtoEnum()]
    TSAssetListRequestTypeDTO_Timezone, 
    [ProtoBuf.ProtoEnum()]
    TSAssetListRequestTypeDTO_Unit,
}
}
