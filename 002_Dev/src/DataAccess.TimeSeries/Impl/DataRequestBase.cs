/*
 * Holds the parameters of one time-series data request and turns them into a TSDataRequest sent
 * through the service proxy. The constructor rejects a null RIC, checks the filters against the
 * interval and settles the point count. RequestBase.SendRequest then calls OnSend under its lock
 * after generating a new RequestId and registering status callbacks, so the data, correction and
 * update callbacks registered here are keyed by that id. A subscribing send that does not fault
 * adds the request to the watchdog, and RequestBase.CancelRequest calls OnCancel to drop these
 * callbacks before removing its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Common.Logging;

using CyvaVio.Eikon.Ipc;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    [DebuggerDisplay("RIC:{Ric} Interval:{Interval}")]
    internal abstract class DataRequestBase : RequestBase, IDataRequestBase
    {
        private readonly bool adjustedPrice;

        /// <summary>
        /// When false the request asks for uncorrected data; OnSend sends the inverted value.
        /// </summary>
        private readonly bool correctedData;
        /// <summary>
        /// Optional; whether it is null also decides request.IncludeCorrections in OnSend, so
        /// corrections are only asked for when a handler exists.
        /// </summary>
        private readonly Action<DataChunk> correctionReceivedAction;
        private readonly Action<DataChunk> dataReceivedAction;
        private readonly Action<IDataUpdate> dataUpdatedAction;
        private readonly string feed;
        private readonly IEnumerable<string> fields;
        private readonly DateTime? from;
        private readonly Interval interval;
        /// <summary>
        /// Never absent here: the constructor turns a missing count into 0 or
        /// DefaultNumberOfPoints.
        /// </summary>
        private readonly int numberOfPoints;
        private readonly RequestFilter requestFilter;
        private readonly string ric;
        private readonly TimezoneType timeZone;
        private readonly DateTime? to;
        private readonly string view;

        /// <summary>
        /// Receives a reference to this request only after a subscribing send completes without
        /// fault.
        /// </summary>
        private readonly ISubscriptionWatchdog watchdog;
        private readonly bool withContinuation;
        /// <summary>
        /// Guards RegisterCallbacks and UnregisterCallbacks so each registration happens once per
        /// send; both run inside RequestBase's lock, reached from SendRequest and CancelRequest.
        /// </summary>
        private bool callbacksRegistered;

        protected DataRequestBase(DateTime? from, DateTime? to, string ric, string view, Interval interval, int? numberOfPoints,
            TimezoneType timeZone, string feed, bool adjustedPrice, RequestFilter requestFilter, IEnumerable<string> fields,
            // --------- common ---------  
            bool autoReload, bool withContinuation, bool correctedData, Action<IRequestStatus> statusUpdatedAction,
            // -------- callbacks --------
            Action<DataChunk> dataReceivedAction, Action<DataChunk> correctionReceivedAction, Action<IDataUpdate> dataUpdatedAction,
            // ------- service object ----
            IInternalTimeSeriesService dataService, ISubscriptionWatchdog watchdog)
            : base(autoReload, statusUpdatedAction, dataService, ric)
        {
            // The RIC is passed with every callback registration and the request itself, so a null
            // one is rejected before any other check.
            Ensure.ArgumentNotNull(ric, "ric");

            // Assigned before the filter check because the exception message reads this.interval.
            this.interval = interval;

            if (requestFilter != null)
            {
                // Tick intervals (trades, quotes or both) accept every filter type; any other
                // interval accepts only the out-of-session and qualifier filters listed below. One
                // filter of another type is enough to throw: a non-tick interval with only an
                // ExcludeAllQualifiers filter passes, while adding any other kind throws
                // InvalidOperationException.
                if (interval.Type != IntervalType.TradeAndQuotes
                    && interval.Type != IntervalType.Trades
                    && interval.Type != IntervalType.Quotes)
                {
                    if (requestFilter.Filters.Any(
                        f =>
                        f.FilterType != TasFilterType.OutOfSessionRecords
                        && f.FilterType != TasFilterType.IncludeQualifier
                        && f.FilterType != TasFilterType.ExcludeQualifier
                        && f.FilterType != TasFilterType.ExcludeAllQualifiers))
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                                          "Invalid filters on the selected interval {0}",
                                                                          this.interval.Type));
                    }
                }
            }

            this.watchdog = watchdog;
            this.requestFilter = requestFilter;
            this.dataReceivedAction = dataReceivedAction;
            this.correctionReceivedAction = correctionReceivedAction;
            this.dataUpdatedAction = dataUpdatedAction;
            this.adjustedPrice = adjustedPrice;
            this.feed = feed;
            this.timeZone = timeZone;
            this.to = to;
            this.from = from;

            // A missing count depends on the range: with from or to given it becomes 0, with
            // neither it becomes DefaultNumberOfPoints (30). An explicit count, including 0, is
            // kept as given.
            if (!numberOfPoints.HasValue)
            {
                if (this.from.HasValue || this.to.HasValue)
                {
                    this.numberOfPoints = 0;
                }
                else
                {
                    this.numberOfPoints = DefaultNumberOfPoints;
                }
            }
            else
            {
                this.numberOfPoints = numberOfPoints.Value;
            }

            this.view = view;
            this.ric = ric;
            this.fields = fields;
            this.withContinuation = withContinuation;
            this.correctedData = correctedData;
        }

        public const int DefaultNumberOfPoints = 30;

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        #region IDataRequest Members

        /// <summary>
        /// Gets the data reception action.
        /// </summary>
        /// <value>The data reception action.</value>
        public Action<DataChunk> DataReceivedAction
        {
            get { return dataReceivedAction; }
        }

        /// <summary>
        /// Gets the data updated action.
        /// </summary>
        /// <value>The data updated action.</value>
        public Action<IDataUpdate> DataUpdatedAction
        {
            get { return dataUpdatedAction; }
        }

        /// <summary>
        /// Gets the request filter.
        /// </summary>
        /// <value>The request filter.</value>
        public RequestFilter RequestFilter
        {
            get { return requestFilter; }
        }

        /// <summary>
        /// Gets a value indicating whether [with continuation].
        /// </summary>
        /// <value><c>true</c> if [with continuation]; otherwise, <c>false</c>.</value>
        public bool WithContinuation
        {
            get { return withContinuation; }
        }

        /// <summary>
        /// Gets the start date of the request.
        /// </summary>
        /// <value>The start date of the request.</value>
        public DateTime? From
        {
            get { return from; }
        }

        /// <summary>
        /// Gets the end date of the request.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime? To
        {
            get { return to; }
        }

        /// <summary>
        /// Gets the RIC.
        /// </summary>
        /// <value>The RIC.</value>
        public string Ric
        {
            get { return ric; }
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>The view.</value>
        public string View
        {
            get { return view; }
        }

        /// <summary>
        /// Gets the interval.
        /// </summary>
        /// <value>The interval.</value>
        public Interval Interval
        {
            get { return interval; }
        }

        /// <summary>
        /// Gets the number of points.
        /// </summary>
        /// <value>The number of points.</value>
        public int NumberOfPoints
        {
            get { return numberOfPoints; }
        }

        /// <summary>
        /// Gets the time zone.
        /// </summary>
        /// <value>The time zone.</value>
        public TimezoneType TimeZone
        {
            get { return timeZone; }
        }

        /// <summary>
        /// Gets the feed.
        /// </summary>
        /// <value>The feed.</value>
        public string Feed
        {
            get { return feed; }
        }

        /// <summary>
        /// Gets a value indicating whether [adjusted price].
        /// </summary>
        /// <value><c>true</c> if [adjusted price]; otherwise, <c>false</c>.</value>
        public bool AdjustedPrice
        {
            get { return adjustedPrice; }
        }

        /// <summary>
        /// Gets the fields.
        /// </summary>
        /// <value>The fields.</value>
        public IEnumerable<string> Fields
        {
            get { return fields; }
        }

        /// <summary>
        /// Gets a flag indicating whether the request retrieves corrected data or not.
        /// </summary>
        public bool CorrectedData
        {
            get { return correctedData; }
        }

        #endregion

        #region RequestBase Overrides

        /// <summary>
        /// Maps every field onto a TSDataRequest, sends it with the current RequestId and client
        /// cookie, and returns the proxy task; RequestBase.HandleResponse then applies the timeout
        /// and reports a fault or an error result through the status callback.
        /// </summary>
        protected override Task<TSResult> OnSend()
        {
            // Callbacks go in before the proxy call so data arriving for this RequestId already
            // has a handler; the CancelRequest that SendRequest runs first has cleared the flag,
            // so a resend registers again under the new id.
            RegisterCallbacks();

            var request = new TSDataRequest();
            request.Feed = this.feed;
            request.View = this.view;
            // An open start or end is sent as DateTime.MaxValue rather than left unset; with only
            // From given, To goes out as DateTime.MaxValue.
            request.From = this.from ?? DateTime.MaxValue;
            request.To = this.to ?? DateTime.MaxValue;
            request.RIC = this.ric;
            request.AdjustedPrice = this.adjustedPrice;
            request.TimeZoneFlag = this.timeZone.ToTSTimeZone();
            // Int32.MaxValue is sent as 0, the same value a date-bounded request without an
            // explicit count sends.
            request.NumberOfPoints = (this.numberOfPoints == Int32.MaxValue) ? 0 : this.numberOfPoints;
            // WithContinuation decides Subscribe, which in turn decides whether the watchdog
            // registration below runs.
            request.Subscribe = this.withContinuation;
            request.Facts = this.fields != null ? this.fields.ToArray() : null;
            // The flag is inverted: CorrectedData true sends UncorrectedData false.
            request.UncorrectedData = !this.correctedData;
            request.IncludeCorrections = this.correctionReceivedAction != null;
            request.Interval = this.interval.Type.ToTSIntervalType();
            request.IntervalLength = this.interval.Length;

            // Filters travel as a separate argument, null when no RequestFilter was given; the log
            // line then counts them as 0.
            var filters = this.requestFilter == null ? null : this.requestFilter.Filters.ToArray();

            Logger.Debug(CultureInfo.InvariantCulture,
                         m =>
                         m("RequestData({0}, {1}, {2}, {3} filters)", this.RequestId, DataService.ClientCookie, request,
                           filters == null ? 0 : filters.Count()));

            var requestTask = this.DataService.Proxy.RequestData(RequestId, this.DataService.ClientCookie, request, filters);

            // Only a subscribing request with a real task is tracked: the continuation, run on
            // DataAccessTaskScheduler, adds it to the watchdog unless the send faulted, and
            // RequestBase.CancelRequest removes the reference again when a client cookie exists.
            if (request.Subscribe && requestTask != null)
            {
                requestTask.ContinueWith(
                    ant =>
                        {
                            if (!ant.IsFaulted)
                            {
                                this.watchdog.AddTimeSeriesReference(RequestId, this.DataService.ClientCookie, this, this.DataService.Proxy);
                            }
                        }, DataAccessTaskScheduler.Instance);
            }

            // A null task is returned as is; SendRequest then logs a warning instead of attaching
            // response handling.
            return requestTask;
        }

        /// <summary>
        /// Runs inside RequestBase.CancelRequest's lock, before the base status callbacks are
        /// removed and while RequestId still holds the id the callbacks were registered under,
        /// since SendRequest cancels before generating a new id.
        /// </summary>
        protected override void OnCancel()
        {
            Logger.Debug(CultureInfo.InvariantCulture, m => m("OnCancel"));

            this.UnregisterCallbacks();
        }

        #endregion

        /// <summary>
        /// Registers the callbacks.
        /// </summary>
        private void RegisterCallbacks()
        {
            // The flag makes a second call before the next cancel a no-op, so one RequestId never
            // gets duplicate handlers.
            if (this.callbacksRegistered)
            {
                return;
            }

            // A missing data callback is only logged; the request is still sent, and corrections
            // or updates can still be delivered if their actions exist.
            if (this.dataReceivedAction != null)
            {
                this.DataService.ServiceCallbackManager.RegisterDataReceivedCallback(RequestId, dataReceivedAction, this.ric,
                                                                                     this.timeZone);
            }
            else
                Logger.Warn(CultureInfo.InvariantCulture,
                            m => m("Try send request without data reception callback registered. (RequestId={0})", this.RequestId));

            // Each optional action is registered only when provided, together with the RIC and the
            // time zone.
            if (correctionReceivedAction != null)
            {
                this.DataService.ServiceCallbackManager.RegisterCorrectionReceivedCallback(RequestId, this.correctionReceivedAction,
                                                                                           this.ric, this.timeZone);
            }

            if (this.dataUpdatedAction != null)
            {
                this.DataService.ServiceCallbackManager.RegisterDataUpdatedCallback(this.RequestId, this.dataUpdatedAction, this.ric,
                                                                                    this.timeZone);
            }

            this.callbacksRegistered = true;
        }

        /// <summary>
        /// Unregisters the callbacks.
        /// </summary>
        private void UnregisterCallbacks()
        {
            // Removal is by RequestId alone and mirrors RegisterCallbacks: a kind is removed only
            // when its action exists, which matches what was registered because the actions are
            // readonly.
            if (!this.callbacksRegistered)
            {
                return;
            }

            if (dataReceivedAction != null)
            {
                this.DataService.ServiceCallbackManager.UnregisterDataReceivedCallback(this.RequestId);
            }

            if (this.correctionReceivedAction != null)
            {
                this.DataService.ServiceCallbackManager.UnregisterCorrectionReceivedCallback(this.RequestId);
            }

            if (this.dataUpdatedAction != null)
            {
                this.DataService.ServiceCallbackManager.UnregisterDataUpdatedCallback(this.RequestId);
            }

            this.callbacksRegistered = false;
        }
    }
}
