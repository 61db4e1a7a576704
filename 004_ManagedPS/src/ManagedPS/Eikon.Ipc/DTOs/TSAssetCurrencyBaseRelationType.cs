/*
 * How an asset currency relates to its base, as a public enum and a protobuf DTO enum with
 * matching implicit values: None = 0, Fraction = 1, Multiple = 2, Variable = 3.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum TSAssetCurrencyBaseRelationType
    {
        None, 
        Fraction, 
        Multiple, 
        Variable
    }
    [ProtoBuf.ProtoContract]
internal enum TSAssetCurrencyBaseRelationTypeDTO
{
    [ProtoBuf.ProtoEnum()]
    TSAssetCurrencyBaseRelationTypeDTO_None, 
    [ProtoBuf.ProtoEnum()]
    TSAssetCurrencyBaseRelationTypeDTO_Fraction, 
    [ProtoBuf.ProtoEnum()]
    TSAssetCurrencyBaseRelationTypeDTO_Multiple, 
    [ProtoBuf.ProtoEnum()]
    TSAssetCurrencyBaseRelationTypeDTO_Variable
}
}
