/*
 * Stores an immutable pair of weekdays with value equality. Start may fall after end, and the
 * struct neither reorders nor validates the pair.
 */
using System;
using System.Diagnostics;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    [DebuggerDisplay ("{Start} to {End}")]
    public struct DayRange
    {
        private readonly DayOfWeek end;
        private readonly DayOfWeek start;
        public DayRange(DayOfWeek start, DayOfWeek end)
        {
            this.start = start;
            this.end   = end;
        }
        public DayOfWeek         Start { get { return start; } }
        public DayOfWeek           End { get { return end; } }
        /// <summary>
        /// Both days must match, and the enum values are compared directly.
        /// </summary>
        public bool Equals(DayRange other) { return this.end == other.end && this.start == other.start; }
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is DayRange && Equals((DayRange) obj);
        }
        public override int GetHashCode()
        {
            unchecked {
                // Weekday values run from 0 to 6, so the product cannot overflow. For Monday (1)
                // to Friday (5) the hash is 5*397 = 1985, XOR 1 = 1984.
                return ((int) this.end * 397) ^ (int) this.start;
            }
        }
        /// <summary>
        /// Both operators forward to the typed Equals, so they always agree with it.
        /// </summary>
        public static bool operator ==(DayRange left, DayRange right) { return left.Equals(right); }
        public static bool operator !=(DayRange left, DayRange right) { return !left.Equals(right); }
    }
}
