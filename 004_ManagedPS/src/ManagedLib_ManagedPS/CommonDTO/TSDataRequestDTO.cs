/*
 * Protobuf form of TSDataRequest, with seventeen members sent under tags 1 to 17 and converted in
 * both directions by direct member copy. The two enums, Interval and TimeZoneFlag, cross by
 * numeric cast. The Facts array is passed by reference, not copied element by element. A new
 * member needs an unused tag number so that existing serialized requests keep their meaning.
 */
using System;

using Common.Logging;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    internal class TSDataRequestDTO
    {
        [ProtoMember(1)]
        internal string RIC { get; set; }
        [ProtoMember(2)]
        internal string View { get; set; }
        /// <summary>
        /// Cast by number to TSIntervalType, so the DTO and API enums must keep equal values.
        /// </summary>
        [ProtoMember(3)]
        internal TSIntervalTypeDTO Interval { get; set; }
        [ProtoMember(4)]
        internal int IntervalLength { get; set; }
        [ProtoMember(5)]
        internal int NumberOfPoints { get; set; }
        [ProtoMember(6)]
        internal bool AdjustedPrice { get; set; }
        [ProtoMember(7)]
        internal TSTimeZoneDTO TimeZoneFlag { get; set; }
        [ProtoMember(8)]
        internal string TimeZone { get; set; }
        [ProtoMember(9)]
        internal string Feed { get; set; }
        /// <summary>
        /// From and To are copied as plain DateTime values. The separate HasNullFromValue and
        /// HasNullToValue flags travel alongside them, and this class never reads those flags to
        /// alter From or To.
        /// </summary>
        [ProtoMember(10)]
        internal DateTime From { get; set; }
        [ProtoMember(11)]
        internal DateTime To { get; set; }
        [ProtoMember(12)]
        internal bool Subscribe { get; set; }
        [ProtoMember(13)]
        internal bool IncludeCorrections { get; set; }
        [ProtoMember(14)]
        internal bool UncorrectedData { get; set; }
        /// <summary>
        /// The same array instance ends up in both the DTO and the API request, so a later edit to
        /// either is visible through the other.
        /// </summary>
        [ProtoMember(15)]
        internal string[] Facts { get; set; }
        [ProtoMember(16)]
        internal bool HasNullFromValue { get; set; }
        [ProtoMember(17)]
        internal bool HasNullToValue { get; set; }
        internal TSDataRequest ConvertToAPIObject()
        {
            return new TSDataRequest
            {
				RIC = RIC,
				View = View,
				Interval = (TSIntervalType)Interval,
				IntervalLength = IntervalLength,
				NumberOfPoints = NumberOfPoints,
				AdjustedPrice = AdjustedPrice,
				TimeZoneFlag = (TSTimeZone)TimeZoneFlag,
				TimeZone = TimeZone,
				Feed = Feed,
				From = From,
				To = To,
				Subscribe = Subscribe,
				IncludeCorrections = IncludeCorrections,
				UncorrectedData = UncorrectedData,
				Facts = Facts,
				HasNullFromValue = HasNullFromValue,
				HasNullToValue = HasNullToValue,
            };
        }
        /// <summary>
        /// Reads each member of toBeCopied directly, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        internal static TSDataRequestDTO CreateDTOObjectFromAPIObject(TSDataRequest toBeCopied)
        {
            return new TSDataRequestDTO
            {
				RIC = toBeCopied.RIC,
				View = toBeCopied.View,
				Interval = (TSIntervalTypeDTO)toBeCopied.Interval,
				IntervalLength = toBeCopied.IntervalLength,
				NumberOfPoints = toBeCopied.NumberOfPoints,
				AdjustedPrice = toBeCopied.AdjustedPrice,
				TimeZoneFlag = (TSTimeZoneDTO)toBeCopied.TimeZoneFlag,
				TimeZone = toBeCopied.TimeZone,
				Feed = toBeCopied.Feed,
				From = toBeCopied.From,
				To = toBeCopied.To,
				Subscribe = toBeCopied.Subscribe,
				IncludeCorrections = toBeCopied.IncludeCorrections,
				UncorrectedData = toBeCopied.UncorrectedData,
				Facts = toBeCopied.Facts,
				HasNullFromValue = toBeCopied.HasNullFromValue,
				HasNullToValue = toBeCopied.HasNullToValue,
            };
         }
   }

}
