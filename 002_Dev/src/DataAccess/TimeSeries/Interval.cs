/*
 * Represents a time-series interval as a kind plus a count of units, optionally with a list of
 * fields, and builds instances from the CommonInterval enum through Parse. Equality and hashing
 * use only the kind and the count, so intervals whose field lists differ still compare equal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    [DebuggerDisplay("{type} - {length}")]
    public class Interval
    {
        /// <summary>
        /// Stays null when the two-argument constructor is used, so Fields can return null.
        /// </summary>
        private readonly IEnumerable<Field> fields;
        private readonly Int32 length;
        private readonly IntervalType type;

        public Interval(IntervalType type, Int32 length)
        {
            this.type = type;
            this.length = length;
        }

        public Interval(IntervalType type, Int32 length, IEnumerable<Field> fields)
            : this(type, length)
        {
            Ensure.ArgumentNotNull(fields, "fields", null);
            // Copying to an array fixes the contents, so later changes to the caller's collection
            // or a lazy query do not change this interval.
            this.fields = fields.ToArray();
        }

        public IEnumerable<Field> Fields
        {
            get
            {
                return fields;
            }
        }

        public IntervalType Type
        {
            get
            {
                return type;
            }
        }

        public Int32 Length
        {
            get
            {
                return length;
            }
        }

        /// <summary>
        /// Fields are not compared; GetHashCode must keep ignoring them too so that equal intervals
        /// hash alike.
        /// </summary>
        protected Boolean Equals(Interval other)
        {
            return !ReferenceEquals(null, other) && length == other.length && type == other.type;
        }

        public override Boolean Equals(Object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match means a subclass instance is never equal to a base Interval with
            // the same values.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Interval)obj);
        }

        public override Int32 GetHashCode()
        {
            // Multiplication binds tighter than XOR, so length 5 becomes 1985 before being XORed
            // with the type's numeric value.
            return length * 397 ^ (Int32)type;
        }

        public static Boolean operator ==(Interval left, Interval right)
        {
            // The static Object.Equals treats two nulls as equal and one null as unequal before
            // calling the overridden Equals.
            return Equals(left, right);
        }

        public static Boolean operator !=(Interval left, Interval right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Intraday values become Minute with their minute count, so Intraday30Minutes gives Minute
        /// with length 30. Every other mapped value uses length 1, and none of the results carry
        /// fields.
        /// </summary>
        internal static Interval Parse(CommonInterval interval)
        {
            switch (interval)
            {
                case CommonInterval.Tick:
                    return new Interval(IntervalType.Tick, 1);
                case CommonInterval.Intraday1Minute:
                    return new Interval(IntervalType.Minute, 1);
                case CommonInterval.Intraday5Minutes:
                    return new Interval(IntervalType.Minute, 5);
                case CommonInterval.Intraday10Minutes:
                    return new Interval(IntervalType.Minute, 10);
                case CommonInterval.Intraday30Minutes:
                    return new Interval(IntervalType.Minute, 30);
                case CommonInterval.Intraday60Minutes:
                    return new Interval(IntervalType.Minute, 60);
                case CommonInterval.Daily:
                    return new Interval(IntervalType.Daily, 1);
                case CommonInterval.Weekly:
                    return new Interval(IntervalType.Weekly, 1);
                case CommonInterval.Monthly:
                    return new Interval(IntervalType.Monthly, 1);
                case CommonInterval.Quarterly:
                    return new Interval(IntervalType.Quarterly, 1);
                case CommonInterval.Yearly:
                    return new Interval(IntervalType.Yearly, 1);
                case CommonInterval.Trades:
                    return new Interval(IntervalType.Trades, 1);
                case CommonInterval.Quotes:
                    return new Interval(IntervalType.Quotes, 1);
                case CommonInterval.TradeAndQuotes:
                    return new Interval(IntervalType.TradeAndQuotes, 1);
                // Any CommonInterval value not listed, including an undefined value cast to the
                // enum, raises ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException("interval");
            }
        }
    }
}
