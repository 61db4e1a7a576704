/*
 * Small immutable value that pairs a currency relation type with two integers, a fraction and a
 * multiple. Currency uses it to describe how a currency relates to its base. Equality and hashing
 * cover all three members, so unlike Currency itself, any difference in any member makes two
 * values unequal.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    public struct CurrencyRelation
    {
        private readonly int fraction;
        private readonly int multiple;
        private readonly CurrencyRelationType type;

        public CurrencyRelation(CurrencyRelationType type, int fraction, int multiple)
        {
            this.type = type;
            this.fraction = fraction;
            this.multiple = multiple;
        }

        public int Fraction
        {
            get
            {
                return fraction;
            }
        }

        public int Multiple
        {
            get
            {
                return multiple;
            }
        }

        public CurrencyRelationType Type
        {
            get
            {
                return type;
            }
        }

        public static bool operator !=(CurrencyRelation left, CurrencyRelation right)
        {
            return !left.Equals(right);
        }

        public static bool operator ==(CurrencyRelation left, CurrencyRelation right)
        {
            return left.Equals(right);
        }

        public bool Equals(CurrencyRelation other)
        {
            // Members are compared with plain ==, so the struct's default value (0, 0 and the zero
            // enum value) equals any other default.
            return fraction == other.fraction && multiple == other.multiple && type == other.type;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            // A boxed CurrencyRelation passes the type test and is unboxed. Any other type, or
            // null, returns false.
            return obj is CurrencyRelation && Equals((CurrencyRelation) obj);
        }

        /// <summary>
        /// The members are combined with multiply-by-397 and XOR, in unchecked arithmetic so that
        /// overflow wraps instead of throwing. Example with fraction 1, multiple 100 and (int) type
        /// 0: 1*397=397, 397^100=489, 489*397=194133, 194133^0=194133.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = fraction;
                hashCode = (hashCode*397) ^ multiple;
                hashCode = (hashCode*397) ^ (int) type;
                return hashCode;
            }
        }
    }
}
