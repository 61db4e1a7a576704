/*
 * Consolidation mode for economic-data assets with a protobuf DTO twin. Both use None = 0, Last =
 * 1 and Sum = 2.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum TSAssetEconDataConsolidation
    {
        None, 
        Last, 
        Sum,
    }
    [ProtoBuf.ProtoContract]
internal enum TSAssetEconDataConsolidationDTO
{
    [ProtoBuf.ProtoEnum()]
    TSAssetEconDataConsolidationDTO_None, 
    [ProtoBuf.ProtoEnum()]
    TSAssetEconDataConsolidationDTO_Last, 
    [ProtoBuf.ProtoEnum()]
    TSAssetEconDataConsolidationDTO_Sum,
}
}
