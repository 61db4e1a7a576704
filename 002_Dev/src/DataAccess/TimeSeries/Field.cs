/*
 * Holds the fixed description of one time-series field: its name, description, date range, scaled
 * and unscaled display units, value type and scaling factor, all set once in the constructor.
 * Equality and hashing rest on the name alone, so two fields with the same name but different
 * units or ranges count as equal.
 */
using System;
using System.Diagnostics;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries {
    [DebuggerDisplay("{name}")]
    public class Field {
        private readonly DateRange dateRange;
        private readonly string description;
        private readonly string name;
        private readonly DisplayUnit scaledDisplayedUnit;
        private readonly double scalingFactor;
        private readonly DisplayUnit unscaledDisplayedUnit;
        private readonly ValueType valueType;

        public Field(string name, string description, DateRange dateRange, DisplayUnit scaledDisplayedUnit, DisplayUnit unscaledDisplayedUnit,
                     ValueType valueType, double scalingFactor) {
            // The name is checked here because equality and hashing depend on it; the other
            // arguments are stored unchecked.
            Ensure.ArgumentNotNull(name, "name");

            this.name = name;
            this.description = description;
            this.dateRange = dateRange;
            this.scaledDisplayedUnit = scaledDisplayedUnit;
            this.unscaledDisplayedUnit = unscaledDisplayedUnit;
            this.valueType = valueType;
            this.scalingFactor = scalingFactor;
        }

        public DateRange DateRange {
            get { return dateRange; }
        }

        public string Description {
            get { return description; }
        }

        public string Name {
            get { return name; }
        }

        public DisplayUnit ScaledDisplayedUnit {
            get { return scaledDisplayedUnit; }
        }

        public double ScalingFactor {
            get { return scalingFactor; }
        }

        public DisplayUnit UnscaledDisplayedUnit {
            get { return unscaledDisplayedUnit; }
        }

        public ValueType ValueType {
            get { return valueType; }
        }

        /// <summary>
        /// Static object.Equals gives true for two nulls and false for one null, and otherwise
        /// calls the Equals override.
        /// </summary>
        public static bool operator != (Field left, Field right) {
            return !Equals (left, right);
        }

        public static bool operator == (Field left, Field right) {
            return Equals (left, right);
        }

        public override bool Equals (object obj) {
            if (ReferenceEquals (null, obj)) {
                return false;
            }
            if (ReferenceEquals (this, obj)) {
                return true;
            }
            // An exact type match keeps equality symmetric: an instance of a derived type never
            // equals a plain Field with the same name.
            if (obj.GetType () != GetType ()) {
                return false;
            }
            return Equals ((Field) obj);
        }

        public override int GetHashCode () {
            // Hashes the name only, which matches Equals, so equal fields share a hash code.
            return name == null ? 0 : name.GetHashCode ();
        }

        protected bool Equals (Field other) {
            // The comparison is ordinal and case-sensitive, so "Speed" and "speed" are different
            // fields.
            return !ReferenceEquals (null, other) && String.Equals (name, other.name);
        }
    }
}
