/*
 * Protobuf form of TSDataRecord, holding eight arrays: a fields array and a values array for each
 * of time, string, double and integer data. Both methods assign the array references themselves,
 * so the DTO and the API object it came from or produced share the same arrays. A change made
 * through one is visible through the other.
 */
using System;

using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSDataRecordDTO
    {
        [ProtoMember(1)]
        internal string[] TimeFields { get; set; }
        [ProtoMember(2)]
        internal DateTime[] TimeValues { get; set; }
        [ProtoMember(3)]
        internal string[] StringFields { get; set; }
        [ProtoMember(4)]
        internal string[] StringValues { get; set; }
        [ProtoMember(5)]
        internal string[] DoubleFields { get; set; }
        [ProtoMember(6)]
        internal double[] DoubleValues { get; set; }
        [ProtoMember(7)]
        internal string[] IntegerFields { get; set; }
        [ProtoMember(8)]
        internal int[] IntegerValues { get; set; }
        /// <summary>
        /// No check ties the length of a Fields array to its Values array; whatever pairing the
        /// caller built is passed on unchanged, nulls included.
        /// </summary>
        internal TSDataRecord ConvertToAPIObject()
        {
            return new TSDataRecord
            {
				TimeFields = TimeFields,
				TimeValues = TimeValues,
				StringFields = StringFields,
				StringValues = StringValues,
				DoubleFields = DoubleFields,
				DoubleValues = DoubleValues,
				IntegerFields = IntegerFields,
				IntegerValues = IntegerValues,
            };
        }
        internal static TSDataRecordDTO CreateDTOObjectFromAPIObject(TSDataRecord toBeCopied)
        {
            return new TSDataRecordDTO
            {
				TimeFields = toBeCopied.TimeFields,
				TimeValues = toBeCopied.TimeValues,
				StringFields = toBeCopied.StringFields,
				StringValues = toBeCopied.StringValues,
				DoubleFields = toBeCopied.DoubleFields,
				DoubleValues = toBeCopied.DoubleValues,
				IntegerFields = toBeCopied.IntegerFields,
				IntegerValues = toBeCopied.IntegerValues,
            };
         }
   }

}
