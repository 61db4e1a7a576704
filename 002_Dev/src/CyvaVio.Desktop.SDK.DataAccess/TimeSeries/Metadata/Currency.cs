/*
 * Describes one currency as an immutable object. It is built directly or from an IPC currency
 * record, whose base-relation type, fraction and multiple are packed into a CurrencyRelation
 * value. Properties only return the values set at construction. Equality, hashing and both
 * operators depend on the short name alone, so instances that differ in RIC, long name or relation
 * still match when their short names do.
 */
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    public class Currency
    {
        private readonly string baseCurrency;
        private readonly bool isPrimary;
        private readonly bool isQuotedAgainst;
        private readonly string longName;
        private readonly CurrencyRelation relation;
        private readonly string ric;
        private readonly string shortName;

        public Currency(string baseCurrency, bool isPrimary, bool isQuotedAgainst, string longName, string shortName,
                        string ric, CurrencyRelation relation)
        {
            this.baseCurrency = baseCurrency;
            this.isPrimary = isPrimary;
            this.isQuotedAgainst = isQuotedAgainst;
            this.longName = longName;
            this.shortName = shortName;
            this.ric = ric;
            this.relation = relation;
        }

        /// <summary>
        /// The record's IsQuoted maps to isQuotedAgainst. The fraction and the multiple are passed
        /// in the same order that the CurrencyRelation constructor expects (type, fraction,
        /// multiple).
        /// </summary>
        internal Currency(TSAssetCurrencyRecord record)
            : this(record.BaseCurrency, record.IsPrimary, record.IsQuoted, record.LongName, record.ShortName,
                   record.Ric, new CurrencyRelation(record.BaseRelationType.ToCurrencyRelationType(),
                                                    record.BaseRelationFraction, record.BaseRelationMultiple))
        {
        }

        public string BaseCurrency
        {
            get
            {
                return baseCurrency;
            }
        }

        public bool IsPrimary
        {
            get
            {
                return isPrimary;
            }
        }

        public bool IsQuotedAgainst
        {
            get
            {
                return isQuotedAgainst;
            }
        }

        public string LongName
        {
            get
            {
                return longName;
            }
        }

        public CurrencyRelation Relation
        {
            get
            {
                return relation;
            }
        }

        public string Ric
        {
            get
            {
                return ric;
            }
        }

        public string ShortName
        {
            get
            {
                return shortName;
            }
        }

        /// <summary>
        /// Only the short name is compared, ordinally. Base currency, flags, RIC and relation are
        /// ignored, and two null short names count as equal.
        /// </summary>
        protected bool Equals(Currency other)
        {
            return !ReferenceEquals(null, other) && string.Equals(shortName, other.shortName);
        }

        /// <summary>
        /// An exact runtime-type match is required, so a derived instance with the same short name
        /// still compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((Currency) obj);
        }

        /// <summary>
        /// The hash follows the same single field as Equals, so equal currencies share a hash. A
        /// null short name gives 0.
        /// </summary>
        public override int GetHashCode()
        {
            return shortName != null
                       ? shortName.GetHashCode()
                       : 0;
        }

        /// <summary>
        /// The operators route through object.Equals, which handles null on either side before
        /// calling the override.
        /// </summary>
        public static bool operator ==(Currency left, Currency right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Currency left, Currency right)
        {
            return !Equals(left, right);
        }
    }
}
