/*
 * Protobuf form of RawChainRequestMode, with a bool field and an enum field copied across in both
 * directions.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class RawChainRequestModeDTO
    {
        [ProtoMember(1)]
        internal bool IgnoreEmptyElements { get; set; }
        [ProtoMember(2)]
        internal FilteringOrderModeDTO FilteringOrder { get; set; }
        /// <summary>
        /// The enum crosses by explicit cast on its underlying number, so FilteringOrderModeDTO and
        /// FilteringOrderMode must keep equal values member for member; an unmatched number passes
        /// through without error.
        /// </summary>
        internal RawChainRequestMode ConvertToAPIObject()
        {
            return new RawChainRequestMode
            {
				IgnoreEmptyElements = IgnoreEmptyElements,
				FilteringOrder = (FilteringOrderMode)FilteringOrder,
            };
        }
        internal static RawChainRequestModeDTO CreateDTOObjectFromAPIObject(RawChainRequestMode toBeCopied)
        {
            return new RawChainRequestModeDTO
            {
				IgnoreEmptyElements = toBeCopied.IgnoreEmptyElements,
				FilteringOrder = (FilteringOrderModeDTO)toBeCopied.FilteringOrder,
            };
         }
   }

}
