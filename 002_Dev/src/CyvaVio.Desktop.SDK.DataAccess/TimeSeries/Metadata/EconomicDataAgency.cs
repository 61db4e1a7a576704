/*
 * Immutable value for one agency behind economic data: a numeric id, a name and a preliminary
 * flag. Identity is the id alone, for both equality and hashing.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    public struct EconomicDataAgency
    {
        private readonly int id;
        private readonly bool isPreliminary;
        private readonly string name;

        public EconomicDataAgency(int id, string name, bool isPreliminary)
        {
            this.id = id;
            this.name = name;
            this.isPreliminary = isPreliminary;
        }

        public int Id
        {
            get
            {
                return id;
            }
        }

        public bool IsPreliminary
        {
            get
            {
                return isPreliminary;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public static bool operator !=(EconomicDataAgency left, EconomicDataAgency right)
        {
            return !left.Equals(right);
        }

        public static bool operator ==(EconomicDataAgency left, EconomicDataAgency right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Name and IsPreliminary are ignored, so the same id with a different flag or spelling
        /// still counts as equal.
        /// </summary>
        public bool Equals(EconomicDataAgency other)
        {
            return id == other.id;
        }

        /// <summary>
        /// Only a boxed EconomicDataAgency can match. Null and other types return false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            return obj is EconomicDataAgency && Equals((EconomicDataAgency) obj);
        }

        /// <summary>
        /// The id itself serves as the hash. This matches Equals, because equal ids give equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return id;
        }
    }
}
