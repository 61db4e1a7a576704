/*
 * Carries a Range as a protobuf contract with two int fields and converts it both ways by plain
 * member copy; nothing here checks that Begin is at or below End.
 */
using System;

using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class RangeDTO
    {
        [ProtoMember(1)]
        internal int Begin { get; set; }
        [ProtoMember(2)]
        internal int End { get; set; }
        internal Range ConvertToAPIObject()
        {
            return new Range
            {
				Begin = Begin,
				End = End,
            };
        }
        internal static RangeDTO CreateDTOObjectFromAPIObject(Range toBeCopied)
        {
            return new RangeDTO
            {
				Begin = toBeCopied.Begin,
				End = toBeCopied.End,
            };
         }
   }

}
