using System.Diagnostics;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    [DebuggerDisplay("Source:{SourceUnitType}, Dest:{DestinationUnitType}, Factor:{Factor}")]
    public struct ConversionFactor
    {
        private readonly int destinationUnitType;
        private readonly double factor;
        private readonly int sourceUnitType;

        public ConversionFactor(int destinationUnitType, int sourceUnitType, double factor)
        {
            this.destinationUnitType = destinationUnitType;
            this.sourceUnitType = sourceUnitType;
            this.factor = factor;
        }

        internal ConversionFactor(TSAssetConversionRecord record)
            : this(record.DestinationType, record.SourceType, record.Factor)
        {
        }

        public int DestinationUnitType
        {
            get
            {
                return destinationUnitType;
            }
        }

        public double Factor
        {
            get
            {
                return factor;
            }
        }

        public int SourceUnitType
        {
            get
            {
                return sourceUnitType;
            }
        }

        /// <summary>Determines whether left and right objects are not equal.</summary>
        /// <returns>This operator overload returns false if the members of the left argument have the same values
        /// as the members of the right argument and true otherwise.</returns>
        /// <param name="left">An instance.</param>
        /// <param name="right">An instance.</param>
        public static bool operator !=(ConversionFactor left, ConversionFactor right)
        {
            return !left.Equals(right);
        }

        /// <summary>Determines whether left and right objects are equal.</summary>
        /// <returns>This operator overload returns true if the members of the left argument have the same values as
        /// the members of the right argument and false otherwise.</returns>
        /// <param name="left">An instance.</param>
        /// <param name="right">An instance.</param>
        public static bool operator ==(ConversionFactor left, ConversionFactor right)
        {
            return left.Equals(right);
        }

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <returns>Returns true if the current object is equal to the other parameter, otherwise returns false.</returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(ConversionFactor other)
        {
            return destinationUnitType == other.destinationUnitType && factor.Equals(other.factor) &&
                   sourceUnitType == other.sourceUnitType;
        }

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <returns>Returns true if the current object is equal to the other parameter, otherwise returns false.</returns>
        /// <param name="obj">An object to compare with this object.</param>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            return obj is ConversionFactor && Equals((ConversionFactor) obj);
        }

        /// <summary>Serves as a hash function for a particular type, suitable for use in hashing algorithms and data
        /// structures like a hash table.</summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = destinationUnitType;
                hashCode = (hashCode*397) ^ factor.GetHashCode();
                hashCode = (hashCode*397) ^ sourceUnitType;
                return hashCode;
            }
        }
    }
}
