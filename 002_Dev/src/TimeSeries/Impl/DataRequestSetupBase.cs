/*
 * Collects the settings for a time-series data request through a fluent builder, where each From,
 * To, With or On method stores one value and returns the same instance as TSetup so calls can be
 * chained on the derived setup type. The constructor requires the data service, keeps the
 * watchdog, and sets defaults of adjusted prices, a daily interval, GMT and corrected data. Checks
 * run inside each setter, so an invalid value throws at once and leaves the earlier value in
 * place. Derived classes read the stored values through the protected properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.Exceptions;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    [DebuggerDisplay("RIC:{Ric} Feed:{Feed} View:{View}")]
    internal class DataRequestSetupBase<TSetup> where TSetup : class
    {
        private readonly IInternalTimeSeriesService dataService;
        private readonly ISubscriptionWatchdog watchdog;

        protected DataRequestSetupBase(IInternalTimeSeriesService dataService, ISubscriptionWatchdog watchdog)
        {
            // Only the data service is checked here, so the watchdog may be null.
            Ensure.ArgumentNotNull(dataService,"dataService");

            this.dataService = dataService;
            this.watchdog = watchdog;
            AdjustedPrice = true;
            // This default is assigned directly and so does not pass through the Length checks in
            // WithInterval.
            Interval = TimeSeries.Interval.Parse(CommonInterval.Daily);
            TimeZone = TimezoneType.GMT;
            CorrectedData = true;
        }

        protected ISubscriptionWatchdog SubscriptionWatchdog { get { return watchdog; } }

        protected IInternalTimeSeriesService DataService { get { return dataService; } }

        protected bool AdjustedPrice { get; private set; }

        protected Action<DataChunk> DataReceivedAction { get; private set; }

        protected Action<DataChunk> CorrectionReceivedAction { get; private set; }

        protected string Feed { get; private set; }

        protected DateTime? FromDate { get; private set; }

        protected Interval Interval { get; private set; }

        protected int? NumberOfPoints { get; private set; }

        protected string Ric { get; private set; }

        protected RequestFilter RequestFilter { get; private set; }

        protected Action<IRequestStatus> StatusUpdatedAction { get; private set; }

        protected TimezoneType TimeZone { get; private set; }

        protected DateTime? ToDate { get; private set; }

        protected string View { get; private set; }

        protected IEnumerable<string> Fields { get; private set; }

        protected bool AutoReload { get; private set; }

        protected bool CorrectedData { get; private set; }

        public TSetup From(DateTime? fromDate)
        {
            FromDate = fromDate;
            return this as TSetup;
        }

        public TSetup To(DateTime? toDate)
        {
            ToDate = toDate;
            return this as TSetup;
        }

        public TSetup WithFeed(string feed)
        {
            this.Feed = feed;
            return this as TSetup;
        }

        public TSetup WithInterval(CommonInterval interval)
        {
            // Goes through the Interval overload so the same Length rules apply, then returns this
            // itself instead of that overload's result.
            WithInterval(TimeSeries.Interval.Parse(interval));
            return this as TSetup;
        }

        public TSetup WithInterval(Interval interval)
        {
            Ensure.ArgumentNotNull(interval, "interval");

            // Calendar and tick types allow only a single unit. For example, Weekly with Length 2
            // throws a TimeSeriesException, while Weekly with Length 1 passes.
            if (interval.Type == IntervalType.Daily ||
                interval.Type == IntervalType.Weekly ||
                interval.Type == IntervalType.Monthly ||
                interval.Type == IntervalType.Quarterly ||
                interval.Type == IntervalType.Yearly ||
                interval.Type == IntervalType.Tick)
            {
                if (interval.Length != 1)
                {
                    throw new TimeSeriesException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid interval. Only Length=1 allowed for type {0}", interval.Type));
                }
            }

            // Minute intervals accept only the listed lengths, so Minute 15 throws and Minute 30
            // passes. Any type not named in either check is stored without a Length check.
            if (interval.Type == IntervalType.Minute &&
                interval.Length != 1 && interval.Length != 5 && interval.Length != 10 && interval.Length != 30 && interval.Length != 60)
            {
                throw new TimeSeriesException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid interval. Only Length=[1, 5, 10, 30 or 60] for type {0}", interval.Type));
            }

            // Assigned only after both checks pass, so a rejected interval keeps the previous one.
            this.Interval = interval;
            return this as TSetup;
        }

        /// <summary>
        /// This allows user to specify how many data points he wants in his data request. Interval controls the size of each datapoint.
        /// Must be a positive number. This function throws exception if number of points is negative or zero.
        /// </summary>
        /// <param name="numberOfPoints">Number of datapoints in the requested data.</param>
        public TSetup WithNumberOfPoints(int? numberOfPoints)
        {
            // Null is accepted and clears any earlier limit. Zero or a negative value such as -3
            // throws an ArgumentException.
            if (numberOfPoints.HasValue && numberOfPoints.Value <= 0)
            {
                throw new ArgumentException("Invalid number of points. Value cannot be negative or zero.", "numberOfPoints");
            }

            NumberOfPoints = numberOfPoints;
            return this as TSetup;
        }

        public TSetup WithAdjustedPrice(bool adjustedPrice)
        {
            AdjustedPrice = adjustedPrice;
            return this as TSetup;
        }

        public TSetup WithAutoReload(bool shouldAutoReload)
        {
            AutoReload = shouldAutoReload;
            return this as TSetup;
        }

        public TSetup WithRic(string ric)
        {
            Ensure.ArgumentNotNull(ric, "ric");

            Ric = ric;
            return this as TSetup;
        }

        public TSetup WithTimeZone(TimezoneType timeZone)
        {
            TimeZone = timeZone;
            return this as TSetup;
        }

        public TSetup WithView(string view)
        {
            this.View = view;
            return this as TSetup;
        }

        public TSetup WithFilter(Action<IRequestFilter> filterSetup)
        {
            Ensure.ArgumentNotNull(filterSetup, "filterSetup");

            // Each call starts from a new filter, so settings from an earlier WithFilter are
            // dropped. The filter is stored before the callback runs, so if the callback throws, a
            // partly configured filter stays in place.
            RequestFilter = new RequestFilter();
            filterSetup(RequestFilter);
            return this as TSetup;
        }

        public TSetup WithFields(IEnumerable<string> fields)
        {
            Ensure.ArgumentNotNull(fields, "fields");
            // Copying into a list enumerates the sequence once, so later changes to the caller's
            // collection do not reach the stored fields.
            List<string> list = fields.ToList();
            // Ensure no null values
            Ensure.Is<ArgumentException>(!list.Any(f => f == null), "fields contains one or more null values.", "fields");
            Fields = list;
            return this as TSetup;
        }


        public TSetup WithField(string field)
        {
            // Calls the params overload with no additional fields.
            return WithFields(field);
        }

        public TSetup WithFields(string field, params string[] additionalFields)
        {
            Ensure.ArgumentNotNull(field, "field");
            // A null additionalFields array is accepted and treated as having no extra fields.
            Ensure.Is<ArgumentException>(additionalFields==null || additionalFields.All(f => f != null), "additionalFields contains one or more null values.", "additionalFields");

            // Passes through the sequence overload, so its null check and list copy apply as well.
            return WithFields(field.ToEnumerable(additionalFields));
        }

        public TSetup WithAllFields()
        {
            // Here null Fields means every field. That differs from an empty list, which
            // WithFields stores when it is given an empty sequence.
            Fields = null;
            return this as TSetup;
        }

        public TSetup WithCorrectedData(bool dataIncludesCorrections)
        {
            CorrectedData = dataIncludesCorrections;
            return this as TSetup;
        }

        public TSetup OnDataReceived(Action<DataChunk> dataReceivedCallback)
        {
            // Only one callback of each kind is kept, so a later call replaces the earlier one.
            Ensure.ArgumentNotNull(dataReceivedCallback,"dataReceivedCallback");

            DataReceivedAction = dataReceivedCallback;
            return this as TSetup;
        }

        public TSetup OnCorrectionReceived(Action<DataChunk> correctionReceivedCallback)
        {
            Ensure.ArgumentNotNull(correctionReceivedCallback, "correctionReceivedCallback");

            CorrectionReceivedAction = correctionReceivedCallback;
            return this as TSetup;
        }

        public TSetup OnStatusUpdated(Action<IRequestStatus> statusUpdatedCallback)
        {
            // A later call replaces any status callback set before.
            Ensure.ArgumentNotNull(statusUpdatedCallback, "statusUpdatedCallback");

            StatusUpdatedAction = statusUpdatedCallback;
            return this as TSetup;
        }
    }
}
