/*
 * Declares a protocol buffer enum whose members carry fixed wire values 0 through 11, with wire
 * names equal to the member names.
 */
using ProtoBuf;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// Serializers match these names and values on the wire, so changing any Value or Name breaks
    /// exchange with peers that use the current contract.
    /// </summary>
    [ProtoContract(Name = "valueType")]
    enum valueType
    {
        [ProtoEnum(Name = "n", Value = 0)]
        n,

        [ProtoEnum(Name = "i", Value = 1)]
        i,

        [ProtoEnum(Name = "f", Value = 2)]
        f,

        [ProtoEnum(Name = "c", Value = 3)]
        c,

        [ProtoEnum(Name = "s", Value = 4)]
        s,

        [ProtoEnum(Name = "b", Value = 5)]
        b,

        [ProtoEnum(Name = "d", Value = 6)]
        d,

        [ProtoEnum(Name = "t", Value = 7)]
        t,

        [ProtoEnum(Name = "m", Value = 8)]
        m,

        [ProtoEnum(Name = "r", Value = 9)]
        r,

        [ProtoEnum(Name = "h", Value = 10)]
        h,

        [ProtoEnum(Name = "j", Value = 11)]
        j,
    }
}
