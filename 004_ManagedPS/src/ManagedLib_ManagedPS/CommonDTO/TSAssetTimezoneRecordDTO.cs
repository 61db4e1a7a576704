/*
 * Protobuf form of TSAssetTimezoneRecord, with seven members copied one-to-one in each direction.
 * There are no enums and no arithmetic, so offsets and dates reach the other side exactly as
 * stored.
 */
using System;

using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSAssetTimezoneRecordDTO
    {
        [ProtoMember(1)]
        internal string ShortName { get; set; }
        [ProtoMember(2)]
        internal string LongName { get; set; }
        /// <summary>
        /// Copied as a plain int; this class applies no unit or range check to it or to
        /// SummerOffset.
        /// </summary>
        [ProtoMember(3)]
        internal int GmtOffset { get; set; }
        [ProtoMember(4)]
        internal bool HasSummerTime { get; set; }
        [ProtoMember(5)]
        internal int SummerOffset { get; set; }
        /// <summary>
        /// SummerStart and SummerEnd are copied as whole DateTime values, Kind included. They are
        /// carried even when HasSummerTime is false, since neither method looks at that flag.
        /// </summary>
        [ProtoMember(6)]
        internal DateTime SummerStart { get; set; }
        [ProtoMember(7)]
        internal DateTime SummerEnd { get; set; }
        internal TSAssetTimezoneRecord ConvertToAPIObject()
        {
            return new TSAssetTimezoneRecord
            {
				ShortName = ShortName,
				LongName = LongName,
				GmtOffset = GmtOffset,
				HasSummerTime = HasSummerTime,
				SummerOffset = SummerOffset,
				SummerStart = SummerStart,
				SummerEnd = SummerEnd,
            };
        }
        internal static TSAssetTimezoneRecordDTO CreateDTOObjectFromAPIObject(TSAssetTimezoneRecord toBeCopied)
        {
            return new TSAssetTimezoneRecordDTO
            {
				ShortName = toBeCopied.ShortName,
				LongName = toBeCopied.LongName,
				GmtOffset = toBeCopied.GmtOffset,
				HasSummerTime = toBeCopied.HasSummerTime,
				SummerOffset = toBeCopied.SummerOffset,
				SummerStart = toBeCopied.SummerStart,
				SummerEnd = toBeCopied.SummerEnd,
            };
         }
   }

}
