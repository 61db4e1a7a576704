/*
 * Immutable value describing an exchange by its short name, long name and suffix, optionally built
 * from an IPC exchange record. Equality and hashing depend on the short name alone.
 */
using System.Diagnostics;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    /// <summary>
    /// The debugger display reads the private field directly rather than the property.
    /// </summary>
    [DebuggerDisplay("{shortName}")]
    public struct Exchange
    {
        private readonly string longName;
        private readonly string shortName;
        private readonly string suffix;

        /// <summary>
        /// The public constructor takes the short name first, so the record values are passed as
        /// ShortName, LongName, Suffix. That order differs from the order of the field
        /// declarations.
        /// </summary>
        internal Exchange(TSAssetExchangeRecord record)
            : this(record.ShortName, record.LongName, record.Suffix)
        {
        }

        public Exchange(string shortName, string longName, string suffix)
        {
            this.shortName = shortName;
            this.longName = longName;
            this.suffix = suffix;
        }

        public string ShortName
        {
            get
            {
                return shortName;
            }
        }

        public string LongName
        {
            get
            {
                return longName;
            }
        }

        public string Suffix
        {
            get
            {
                return suffix;
            }
        }

        /// <summary>
        /// The comparison is ordinal on the short name only. default(Exchange) has a null short
        /// name and equals any other default value.
        /// </summary>
        public bool Equals(Exchange other)
        {
            return string.Equals(shortName, other.shortName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            return obj is Exchange && Equals((Exchange) obj);
        }

        /// <summary>
        /// The hash follows the short name, as equality does. A null short name, as in the default
        /// value, gives 0.
        /// </summary>
        public override int GetHashCode()
        {
            return shortName != null
                       ? shortName.GetHashCode()
                       : 0;
        }

        public static bool operator ==(Exchange left, Exchange right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Exchange left, Exchange right)
        {
            return !left.Equals(right);
        }
    }
}
