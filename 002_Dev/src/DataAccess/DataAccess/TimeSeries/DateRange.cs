/*
 * Holds an immutable pair of start and end times with value equality, so two ranges match only
 * when both times match. The constructor accepts the times in any order and does not check that
 * start comes before end.
 */
using System;
using System.Diagnostics;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    [DebuggerDisplay ("{Start} to {End}")]
    public struct DateRange
    {
        private readonly DateTime     end;
        private readonly DateTime start;
        public DateRange(DateTime start, DateTime end)
        {
            this.start = start;
            this.end   = end;
        }

        public DateTime  End { get { return end; } }
        public DateTime Start { get { return start; } }

        public override bool Equals(object obj)
        {
            // Returns false for null or for any object that is not a boxed DateRange, and
            // otherwise defers to the typed comparison.
            if (ReferenceEquals(null, obj)) return false;
            return obj is DateRange && Equals((DateRange) obj);
        }
        /// <summary>
        /// DateTime.Equals compares ticks only, so two times that differ just in Kind still count
        /// as equal.
        /// </summary>
        public bool Equals(DateRange other) { return end.Equals(other.end) && start.Equals(other.start); }
        public override int GetHashCode()
        {
            unchecked {
                // Overflow wraps instead of throwing. Because end is scaled by 397 first, swapping
                // start and end normally changes the hash.
                return (end.GetHashCode() * 397) ^ start.GetHashCode();
            }
        }
        public static bool operator !=(DateRange left, DateRange right)
            { return !left.Equals(right); }
        public static bool operator ==(DateRange left, DateRange right)
            { return left.Equals(right); }
    }
}
