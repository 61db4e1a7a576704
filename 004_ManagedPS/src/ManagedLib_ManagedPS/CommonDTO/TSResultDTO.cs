/*
 * Protobuf form of TSResult, holding an error-type enum, an int code and a message, copied across
 * in both directions.
 */
using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSResultDTO
    {
        [ProtoMember(1)]
        internal ErrorTypeDTO ErrorType { get; set; }
        [ProtoMember(2)]
        internal int ErrorCode { get; set; }
        [ProtoMember(3)]
        internal string Message { get; set; }
        internal TSResult ConvertToAPIObject()
        {
            // this.ErrorType reads the DTO property, while the cast target ErrorType is the API
            // enum of the same name; the conversion goes by underlying number.
            return new TSResult
            {
				ErrorType = (ErrorType)this.ErrorType,
				ErrorCode = ErrorCode,
				Message = Message,
            };
        }
        internal static TSResultDTO CreateDTOObjectFromAPIObject(TSResult toBeCopied)
        {
            return new TSResultDTO
            {
				ErrorType = (ErrorTypeDTO)toBeCopied.ErrorType,
				ErrorCode = toBeCopied.ErrorCode,
				Message = toBeCopied.Message,
            };
         }
   }

}
