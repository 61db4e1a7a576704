/*
 * Describes how an economic data series is compiled: a base year, a consolidation, a periodicity
 * and the reporting agencies. The constructor validates the agency sequence and stores an array
 * copy of it, so later changes to the caller's source do not reach this object. Equality and
 * hashing use the base year, consolidation and periodicity, and leave the agencies out.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    [DebuggerDisplay("{BaseYear} - {Consolidation}/{Periodicity}")]
    public class EconomicData
    {
        private readonly IEnumerable<EconomicDataAgency> agencies;
        private readonly int baseYear;
        private readonly EconomicDataConsolidation consolidation;
        private readonly EconomicDataPeriodicity periodicity;

        public EconomicData(int baseYear, EconomicDataConsolidation consolidation,
                            EconomicDataPeriodicity periodicity, IEnumerable<EconomicDataAgency> agencies)
        {
            // Validation comes before any assignment. ToArray then enumerates the sequence once
            // and keeps that snapshot, so a lazy or later-modified source has no effect on
            // Agencies.
            Ensure.ArgumentNotNullOrEmpty(agencies, "agencies");
            this.baseYear = baseYear;
            this.consolidation = consolidation;
            this.periodicity = periodicity;
            this.agencies = agencies.ToArray();
        }

        /// <summary>
        /// Returns the array captured at construction, typed as a sequence.
        /// </summary>
        public IEnumerable<EconomicDataAgency> Agencies
        {
            get
            {
                return agencies;
            }
        }

        public int BaseYear
        {
            get
            {
                return baseYear;
            }
        }

        public EconomicDataConsolidation Consolidation
        {
            get
            {
                return consolidation;
            }
        }

        public EconomicDataPeriodicity Periodicity
        {
            get
            {
                return periodicity;
            }
        }

        public static bool operator !=(EconomicData left, EconomicData right)
        {
            return !Equals(left, right);
        }

        public static bool operator ==(EconomicData left, EconomicData right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// The exact runtime types must match before the field-wise comparison runs.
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
            return Equals((EconomicData) obj);
        }

        /// <summary>
        /// This hash mixes the same three fields that Equals compares. Example with baseYear 2010
        /// and both enums 0: 2010*397=797970, then 797970*397=316794090, which still fits in an
        /// int. The unchecked block matters for larger inputs that overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = baseYear;
                hashCode = (hashCode*397) ^ (int) consolidation;
                hashCode = (hashCode*397) ^ (int) periodicity;
                return hashCode;
            }
        }

        /// <summary>
        /// Agencies are not compared. Two instances with the same year, consolidation and
        /// periodicity are equal even when their agency lists differ.
        /// </summary>
        protected bool Equals(EconomicData other)
        {
            return !ReferenceEquals(null, other) && baseYear == other.baseYear && consolidation == other.consolidation
                   && periodicity == other.periodicity;
        }
    }
}
