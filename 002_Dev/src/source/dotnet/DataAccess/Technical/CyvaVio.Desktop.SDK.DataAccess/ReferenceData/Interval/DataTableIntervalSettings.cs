/*
 * Immutable holder of an interval's bounds: year range, optional sub-year unit range, point count
 * and interval type. Each constructor fills a subset and leaves the rest null. Subclasses turn the
 * values into text through the formatter passed to GetString.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    abstract class DataTableIntervalSettings : IDataTableIntervalSettings
    {
        #region Public Methods

        /// <summary>
        /// The formatter produces the text; subclasses only choose which of its overloads to call.
        /// </summary>
        public abstract string GetString(IDataTableIntervalSettingsFormatter formatter);

        #endregion

        #region Public Properties

        public int? From
        {
            get { return from; }
        }

        public int? To
        {
            get { return to; }
        }

        public int? FromUnit
        {
            get { return fromUnit; }
        }

        public int? ToUnit
        {
            get { return toUnit; }
        }

        public int? NumberOfPoints
        {
            get { return numberOfPoints; }
        }

        public IntervalType IntervalType
        {
            get { return intervalType; }
        }

        #endregion

        #region Non-Public Constructors

        /// <summary>
        /// Sets only the point count and type; From, To and both units stay null.
        /// </summary>
        protected DataTableIntervalSettings(int? numberOfPoints, IntervalType intervalType)
        {
            this.numberOfPoints = numberOfPoints;
            this.intervalType = intervalType;
        }

        /// <summary>
        /// Leaves FromUnit and ToUnit null, as year-only intervals need.
        /// </summary>
        protected DataTableIntervalSettings(int? from, int? to, int? numberOfPoints, IntervalType intervalType)
        {
            this.numberOfPoints = numberOfPoints;
            this.intervalType = intervalType;

            this.from = from;
            this.to = to;
        }

        /// <summary>
        /// Used when a year is paired with a unit such as a quarter. Any bound may be null, as in a
        /// request given by a start and a number of points.
        /// </summary>
        protected DataTableIntervalSettings(int? fromYear, int? toYear, int? fromNumberOfUnit, int? toNumberOfUnit, int? numberOfPoints, IntervalType intervalType)
        {
            this.numberOfPoints = numberOfPoints;
            this.intervalType = intervalType;

            from = fromYear;
            to = toYear;
            fromUnit = fromNumberOfUnit;
            toUnit = toNumberOfUnit;
        }

        #endregion

        #region Instance Fields

        private readonly int? numberOfPoints;
        private readonly IntervalType intervalType;

        private readonly int? from;
        private readonly int? to;
        private readonly int? fromUnit;
        private readonly int? toUnit;

        #endregion
    }
}
