/*
 * Periodicity of economic-data assets, as a public enum and a protobuf DTO enum. Both use implicit
 * values None = 0, Weekly = 1, Monthly = 2, Quarterly = 3 and Yearly = 4, so an integer cast keeps
 * the same member.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum TSAssetEconDataPeriodicity
    {
        None,
        Weekly,
        Monthly,
        Quarterly,
        Yearly,
    }
    [ProtoBuf.ProtoContract]
internal enum TSAssetEconDataPeriodicityDTO
{
    [ProtoBuf.ProtoEnum()]
    TSAssetEconDataPeriodicityDTO_None, 
    [ProtoBuf.ProtoEnum()]
    TSAssetEconDataPeriodicityDTO_Weekly, 
    [ProtoBuf.ProtoEnum()]
    TSAssetEconDataPeriodicityDTO_Monthly, 
    [ProtoBuf.ProtoEnum()]
    TSAssetEconDataPeriodicityDTO_Quarterly, 
    [ProtoBuf.ProtoEnum()]
    TSAssetEconDataPeriodicityDTO_Yearly,
}
}
