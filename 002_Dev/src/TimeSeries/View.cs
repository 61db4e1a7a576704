using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    [DebuggerDisplay("{Name}")]
    public class View
    {
        #region Constructors

        /// <summary>
        /// This overload leaves intervals null, so Intervals returns null rather than an empty
        /// sequence.
        /// </summary>
        public View(string name, string shortDescription, ViewFlags flags, string longDescription)
        {
            Ensure.ArgumentNotNull(name, "name");
            this.name = name;
            this.shortDescription = shortDescription;
            this.flags = flags;
            this.longDescription = longDescription;
        }

        public View(string name, string shortDescription, ViewFlags flags, string longDescription, IEnumerable<Interval> intervals)
            : this(name, shortDescription, flags, longDescription)
        {
            Ensure.ArgumentNotNull(intervals, "intervals");
            // Copies the sequence into an array, so later changes to the caller's sequence do not
            // reach this view.
            this.intervals = intervals.ToArray();
        }

        #endregion Constructors

        #region Properties

        public ViewFlags Flags { get { return this.flags; } }

        public IEnumerable<Interval> Intervals { get { return this.intervals; } }

        public string LongDescription { get { return this.longDescription; } }

        public string Name { get { return this.name; } }

        public string ShortDescription { get { return this.shortDescription; } }

        private readonly ViewFlags flags;
        private readonly IEnumerable<Interval> intervals;
        private readonly string longDescription;
        private readonly string name;
        private readonly string shortDescription;

        #endregion Properties

        #region Methods

        /// <summary>
        /// == Equality operator. Compares equality with another View object, which may
        /// be null. The views will be considered equal if they are of the same type and have the same name.
        /// </summary>
        /// <param name="left">The left View object</param>
        /// <param name="right">The right View object.</param>
        /// <returns>True if the objects are considered equal, otherwise False.</returns>
        public static bool operator ==(View left, View right)
        {
            // object.Equals treats two nulls as equal and a single null as unequal before it calls
            // the virtual Equals.
            return object.Equals(left, right);
        }

        /// <summary>
        /// != Inequality operator. Compares equality with anther View object, which may
        /// be null. Inequality will be determined if the types or the names are not the same.
        /// </summary>
        /// <param name="left">The left View object.</param>
        /// <param name="right">The right View object</param>
        /// <returns>True is the objects are not considered equal, otherwise false.</returns>
        public static bool operator !=(View left, View right)
        {
            return !object.Equals(left, right);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>        
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(null, obj))
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type must match, so an instance of a subclass never equals a plain
            // View with the same name.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((View)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the name alone, matching Equals, so views that compare equal always get the
            // same hash code.
            return this.name == null ? 0 : this.name.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified View is equal to the current View.
        /// </summary>
        /// <param name="other">The other instance of View to compare.</param>
        /// <returns>True is the views should be considered equal, otherwise false.</returns>
        protected bool Equals(View other)
        {
            // Only the name is compared, ordinally and case-sensitively. Flags, descriptions and
            // intervals are ignored, so views that differ only in those are equal.
            return !ReferenceEquals(null, other) && string.Equals(this.name, other.name);
        }

        #endregion Methods
    }
}
