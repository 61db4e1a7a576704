namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    /// Field descriptor given a numeric ID, well known name and Datatype.
    /// </summary>
    public struct FieldDescriptor
    {
        /// <summary>
        /// Creates a new descriptor
        /// </summary>
        /// <param name="id">Identifier of this field</param>
        /// <param name="name">Well known named of this fieldname</param>
        /// <param name="type">DataType of the field</param>
        public FieldDescriptor(int id, string name, FieldType type)
        {
            this.id = id;
            this.name = name;
            this.type = type;
        }
        private readonly int id;
        private readonly string name;
        private readonly FieldType type;

        /// <summary>
        /// Identifier of this field
        /// </summary>
        public int Id
        {
            get { return id; }
        }

        /// <summary>
        /// Well known named of this field
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// DataType of the field
        /// </summary>
        public FieldType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Tests inequality
        /// </summary>
        /// <param name="left">Left descriptor</param>
        /// <param name="right">Right descriptor</param>
        /// <returns>true if not equal, false otherwise</returns>
        public static bool operator !=(FieldDescriptor left, FieldDescriptor right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Tests equality
        /// </summary>
        /// <param name="left">Left descriptor</param>
        /// <param name="right">Right descriptor</param>
        /// <returns>true if equal, false otherwise</returns>
        public static bool operator ==(FieldDescriptor left, FieldDescriptor right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Tests equality
        /// </summary>
        /// <param name="other">other descriptor</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(FieldDescriptor other)
        {
            return id == other.id && string.Equals(name, other.name) && type == other.type;
        }

        /// <summary>
        /// Tests equality
        /// </summary>
        /// <param name="obj">other descriptor</param>
        /// <returns>true if equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is FieldDescriptor && Equals((FieldDescriptor)obj);
        }

        /// <summary>
        /// Gets a HashCode from id, name and type
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = id;
                hashCode = (hashCode * 397) ^ (name != null ? name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)type;
                return hashCode;
            }
        }
    }
}
