using System.Diagnostics;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    /// <summary>
    /// A unit known to a feed, with its conversion to its base unit.
    /// </summary>
    [DebuggerDisplay("{ShortName} ({Category})")]
    public class Unit
    {
        private readonly int baseType;
        private readonly UnitCategory category;
        private readonly double conversion;
        private readonly string longName;
        private readonly string shortName;
        private readonly int unitType;

        /// <summary>
        /// Initializes a new instance of the <see cref="Unit"/> class.
        /// </summary>
        public Unit(int unitType, UnitCategory category, string longName, string shortName, int baseType, double conversion)
        {
            this.unitType = unitType;
            this.category = category;
            this.longName = longName;
            this.shortName = shortName;
            this.baseType = baseType;
            this.conversion = conversion;
        }

        internal Unit(TSAssetUnitRecord record)
            : this(record.UnitType, record.Category.ToUnitCategory(), record.LongName, record.ShortName, record.BaseType, record.Conversion)
        {
        }

        /// <summary>Gets the unit type id.</summary>
        public int UnitType
        {
            get { return unitType; }
        }

        /// <summary>Gets the unit category.</summary>
        public UnitCategory Category
        {
            get { return category; }
        }

        /// <summary>Gets the long name.</summary>
        public string LongName
        {
            get { return longName; }
        }

        /// <summary>Gets the short name.</summary>
        public string ShortName
        {
            get { return shortName; }
        }

        /// <summary>Gets the type id of the base unit.</summary>
        public int BaseType
        {
            get { return baseType; }
        }

        /// <summary>Gets the factor converting this unit to its base unit.</summary>
        public double Conversion
        {
            get { return conversion; }
        }
    }
}
