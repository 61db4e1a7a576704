using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    /// Contains information about changes to Constituents.
    /// </summary>
    public struct ConstituentUpdate
    {
        private readonly int position;
        private readonly string ric;
        private readonly UpdateType updateType;

        /// <summary>
        /// Constructs a new ConstituentUpdate with the given <see cref="Ric"/> and
        /// <see cref="Position"/>
        /// </summary>
        /// <param name="ric">RIC of the constituent</param>
        /// <param name="position">Provides constituent positional information.
        /// For example zero position will mean that this constituent is the first element in the container. Any every other position will have an incremental increase where the "Ric" is changed.
        /// For diagram, please look at the example below:
        /// #   RIC  POSITION
        /// 1   IBM   0
        /// 2   MSFT  1
        /// 3   GE    2
        /// Please note that RIC "MSFT" has a position "1". this is due to the fact that "IBM" position is "0" and "GE" position is "2".</param>
        /// <param name="updateType">Type of the update that was made on the constituent.
        /// Updates could be an addition, insertion, deletion or none if there was an image
        /// request of all of the constituents </param>
        public ConstituentUpdate(string ric, int position, UpdateType updateType)
        {
            this.ric = ric;
            this.position = position;
            this.updateType = updateType;
        }

        /// <summary>
        /// RIC of the constituent.
        /// </summary>
        public string Ric
        {
            get { return ric; }
        }

        /// <summary>
        /// Provides constituent positional information. 
        /// For example zero position will mean that this constituent is the first element in the container. Any every other position will have an incremental increase where the "Ric" is changed.
        /// For diagram, please look at the example below:
        /// #   RIC  POSITION
        /// 1   IBM   0
        /// 2   MSFT  1
        /// 3   GE    2
        /// Please note that RIC "MSFT" has a position "1". this is due to the fact that "IBM" position is "0" and "GE" position is "2".
        /// </summary>
        public int Position
        {
            get { return position; }
        }

        /// <summary>
        /// Type of the update that was made on the constituent. 
        /// Updates could be an addition, insertion, deletion or none if there was an image
        /// request of all of the constituents 
        /// </summary>
        public UpdateType UpdateType
        {
            get { return updateType; }
        }

        /// <summary>
        /// Compares the two constituents are be the same.
        /// </summary>
        /// <param name="other">The other constituent to be compared to this.</param>
        /// <returns>
        ///   True if are equal by checking their RICs.</returns>
        public bool Equals(ConstituentUpdate other)
        {
            return string.Equals(ric, other.ric);
        }

        /// <summary>
        /// This object to be compared.
        /// </summary>
        /// <param name="obj">another object which is assumed to be ConstituentUpdate.</param>
        /// <returns>
        ///   True if the other object is a ConstituentUpdate with the same RIC as this object.</returns>
        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(null, obj)) return false;
            return obj is ConstituentUpdate && Equals((ConstituentUpdate) obj);
        }

        /// <summary>
        /// Gets the this object's hashcode based on RIC.
        /// </summary>
        /// <returns>
        /// HashCode of this constituent.</returns>
        public override int GetHashCode()
        {
            return ric != null ? ric.GetHashCode() : 0;
        }

        /// <summary>
        /// Implements the operator == operator which checkes equality of two constituents if they are the same.
        /// </summary>
        /// <param name="left">The left object of the comparison of constituents.</param>
        /// <param name="right">The right object of the comparison of constituents. This is the this object from the traditional implementation of "Equals" member method.</param>
        /// <returns>
        ///   <c>true</c> if the two objects are the same or are equal based on RIC comparison; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator ==(ConstituentUpdate left, ConstituentUpdate right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Implements the operator != to compare two objects which is the opposite of the == operator.
        /// </summary>
        /// <param name="left">The left object of the comparison of constituents.</param>
        /// <param name="right">The right object of the comparison of constituents. This is the this object </param>
        /// <returns>
        ///   <c>true</c> if the two objects are not the same or different; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator !=(ConstituentUpdate left, ConstituentUpdate right)
        {
            return !left.Equals(right);
        }
    }
}
