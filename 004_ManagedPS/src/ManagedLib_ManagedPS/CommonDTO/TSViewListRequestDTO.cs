/*
 * Protobuf form of TSViewListRequest with two strings under tags 1 and 2, each copied by reference
 * in both conversion methods; a null toBeCopied throws NullReferenceException.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSViewListRequestDTO
    {
        [ProtoMember(1)]
        internal string RIC { get; set; }
        [ProtoMember(2)]
        internal string Feed { get; set; }
        internal TSViewListRequest ConvertToAPIObject()
        {
            return new TSViewListRequest
            {
				RIC = RIC,
				Feed = Feed,
            };
        }
        internal static TSViewListRequestDTO CreateDTOObjectFromAPIObject(TSViewListRequest toBeCopied)
        {
            return new TSViewListRequestDTO
            {
				RIC = toBeCopied.RIC,
				Feed = toBeCopied.Feed,
            };
         }
   }

}
