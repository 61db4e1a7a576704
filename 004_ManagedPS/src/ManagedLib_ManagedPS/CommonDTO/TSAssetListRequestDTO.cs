/*
 * Protobuf form of TSAssetListRequest, holding a request-type enum and a feed string, converted
 * both ways by member copy.
 */
using System;

using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSAssetListRequestDTO
    {
        /// <summary>
        /// Cast to TSAssetListRequestType by number in both directions, so the two enums must keep
        /// matching values.
        /// </summary>
        [ProtoMember(1)]
        internal TSAssetListRequestTypeDTO Type { get; set; }
        [ProtoMember(2)]
        internal string Feed { get; set; }
        internal TSAssetListRequest ConvertToAPIObject()
        {
            return new TSAssetListRequest
            {
				Type = (TSAssetListRequestType)Type,
				Feed = Feed,
            };
        }
        internal static TSAssetListRequestDTO CreateDTOObjectFromAPIObject(TSAssetListRequest toBeCopied)
        {
            return new TSAssetListRequestDTO
            {
				Type = (TSAssetListRequestTypeDTO)toBeCopied.Type,
				Feed = toBeCopied.Feed,
            };
         }
   }

}
