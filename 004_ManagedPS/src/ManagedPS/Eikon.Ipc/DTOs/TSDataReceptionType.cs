/*
 * Bit values describing how a time-series chunk was received, as a public enum and a protobuf DTO
 * enum with the same numbers. The single bits are Load 1, Update 2, NewPoint 4, Correction 8 and
 * LastChunk 16.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum TSDataReceptionType
    {
        None = 0x0,
        Load = 1 << 0,
        Update = 1 << 1,
        NewPoint = 1 << 2,
        /// <summary>
        /// UpdateNewPoint = 2 | 4 = 6, CorrectionNewPoint = 8 | 4 = 12 and CorrectionNewPointUpdate
        /// = 12 | 2 = 14.
        /// </summary>
        UpdateNewPoint = Update | NewPoint,
        Correction = 1 << 3,
        CorrectionNewPoint = Correction | NewPoint,
        CorrectionNewPointUpdate = CorrectionNewPoint | Update,
        LastChunk = 1 << 4,
        /// <summary>
        /// CorrectionLastChunk = 8 | 16 = 24 and LoadLastChunk = 1 | 16 = 17.
        /// </summary>
        CorrectionLastChunk = Correction | LastChunk,
        LoadLastChunk = Load | LastChunk
    }
    /// <summary>
    /// Explicit values give each DTO member the same number as the public member with the same
    /// suffix. LoadLastChunk is written as the literal 17, which equals Load | LastChunk.
    /// </summary>
    [ProtoBuf.ProtoContract()]
internal enum TSDataReceptionTypeDTO
{
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_None = 0,
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_Load = 1,
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_Update = 2,
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_NewPoint = 4,
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_UpdateNewPoint = TSDataReceptionTypeDTO_Update | TSDataReceptionTypeDTO_NewPoint,
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_Correction = 8,
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_CorrectionNewPoint = TSDataReceptionTypeDTO_Correction | TSDataReceptionTypeDTO_NewPoint,
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_CorrectionNewPointUpdate = TSDataReceptionTypeDTO_CorrectionNewPoint | TSDataReceptionTypeDTO_Update,
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_LastChunk = 16,
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_CorrectionLastChunk = TSDataReceptionTypeDTO_Correction | TSDataReceptionTypeDTO_LastChunk,
    [ProtoBuf.ProtoEnum()]
    TSDataReceptionTypeDTO_LoadLastChunk = 17
}
}
