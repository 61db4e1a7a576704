using System.Diagnostics;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    /// <summary>
    /// How a value is displayed: as a decimal with a number of decimals, or as a fraction.
    /// </summary>
    [DebuggerDisplay("{Format} D:{Decimal} F:{Fraction}")]
    public struct DisplayUnit
    {
        private readonly int @decimal;
        private readonly UnitFormat format;
        private readonly int fraction;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayUnit"/> struct.
        /// </summary>
        /// <param name="format">The display format.</param>
        /// <param name="decimal">The number of decimals.</param>
        /// <param name="fraction">The fraction denominator.</param>
        public DisplayUnit(UnitFormat format, int @decimal, int fraction)
        {
            this.format = format;
            this.@decimal = @decimal;
            this.fraction = fraction;
        }

        /// <summary>Gets the display format.</summary>
        public UnitFormat Format
        {
            get { return format; }
        }

        /// <summary>Gets the number of decimals.</summary>
        public int Decimal
        {
            get { return @decimal; }
        }

        /// <summary>Gets the fraction denominator.</summary>
        public int Fraction
        {
            get { return fraction; }
        }

        /// <summary>Determines whether two display units are not equal.</summary>
        public static bool operator !=(DisplayUnit left, DisplayUnit right)
        {
            return !left.Equals(right);
        }

        /// <summary>Determines whether two display units are equal.</summary>
        public static bool operator ==(DisplayUnit left, DisplayUnit right)
        {
            return left.Equals(right);
        }

        /// <summary>Indicates whether this display unit equals another.</summary>
        public bool Equals(DisplayUnit other)
        {
            return format == other.format && @decimal == other.@decimal && fraction == other.fraction;
        }

        /// <summary>Indicates whether this display unit equals an object.</summary>
        public override bool Equals(object obj)
        {
            return obj is DisplayUnit && Equals((DisplayUnit)obj);
        }

        /// <summary>Serves as a hash function.</summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)format;
                hashCode = (hashCode * 397) ^ @decimal;
                hashCode = (hashCode * 397) ^ fraction;
                return hashCode;
            }
        }
    }
}
