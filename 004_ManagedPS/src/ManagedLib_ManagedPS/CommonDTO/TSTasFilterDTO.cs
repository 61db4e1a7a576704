/*
 * Protobuf form of TSTasFilter, holding a filter-type enum, a fact name and one slot each for
 * string, double, int and bool values, all copied together in both directions.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSTasFilterDTO
    {
        /// <summary>
        /// Cast to TasFilterType by number in both methods. Neither method uses it to choose which
        /// value slot matters, so every slot is sent each time.
        /// </summary>
        [ProtoMember(1)]
        internal TasFilterTypeDTO FilterType { get; set; }
        [ProtoMember(2)]
        internal string Fact { get; set; }
        [ProtoMember(3)]
        internal string StringValue { get; set; }
        [ProtoMember(4)]
        internal double DoubleValue { get; set; }
        [ProtoMember(5)]
        internal int IntValue { get; set; }
        [ProtoMember(6)]
        internal bool BoolValue { get; set; }
        internal TSTasFilter ConvertToAPIObject()
        {
            return new TSTasFilter
            {
				FilterType = (TasFilterType)FilterType,
				Fact = Fact,
				StringValue = StringValue,
				DoubleValue = DoubleValue,
				IntValue = IntValue,
				BoolValue = BoolValue,
            };
        }
        internal static TSTasFilterDTO CreateDTOObjectFromAPIObject(TSTasFilter toBeCopied)
        {
            return new TSTasFilterDTO
            {
				FilterType = (TasFilterTypeDTO)toBeCopied.FilterType,
				Fact = toBeCopied.Fact,
				StringValue = toBeCopied.StringValue,
				DoubleValue = toBeCopied.DoubleValue,
				IntValue = toBeCopied.IntValue,
				BoolValue = toBeCopied.BoolValue,
            };
         }
   }

}
