/*
 * Protobuf form of TSAssetRequest with two strings and an int, each copied as it is by the two
 * conversion methods.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSAssetRequestDTO
    {
        [ProtoMember(1)]
        internal string RIC { get; set; }
        [ProtoMember(2)]
        internal string Feed { get; set; }
        /// <summary>
        /// Passed through as a raw int in both directions; nothing here checks or interprets its
        /// value.
        /// </summary>
        [ProtoMember(3)]
        internal int Types { get; set; }
        internal TSAssetRequest ConvertToAPIObject()
        {
            return new TSAssetRequest
            {
				RIC = RIC,
				Feed = Feed,
				Types = Types,
            };
        }
        internal static TSAssetRequestDTO CreateDTOObjectFromAPIObject(TSAssetRequest toBeCopied)
        {
            return new TSAssetRequestDTO
            {
				RIC = toBeCopied.RIC,
				Feed = toBeCopied.Feed,
				Types = toBeCopied.Types,
            };
         }
   }

}
