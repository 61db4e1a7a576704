/*
 * Defines the public time series contract. A client gets ITimeSeriesDataService and builds a
 * one-off request or a subscription through fluent setup interfaces. It then calls Create and then
 * Send or Start, or the combined CreateAndSend or CreateAndStart. Results come back through the
 * callbacks registered on the setup: data chunks, corrections and status changes, plus data
 * updates for subscriptions. The built object exposes its settings through IDataRequestBase, and
 * the enums supply flag sets, interval choices, request states and error kinds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.ReferenceData;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata;
using CyvaVio.Desktop.SDK.Tools;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    /// <summary>
    /// These are bit flags that combine with |, so Realtime | Historic is 2 + 4 = 6 and None (0)
    /// has no bit set. Test a bit with a mask or HasFlag rather than ==.
    /// </summary>
    [Flags, Serializable]
    public enum FeedFlags
    {
        None = 0,

        Default = 1 << 0,

        Realtime = 1 << 1,
        Historic = 1 << 2,
        User = 1 << 3
    }

    /// <summary>
    /// Bit 2 (value 4) is not assigned, so Stored is 8 and Raw is 16, and Default | Raw is 17.
    /// </summary>
    [Flags, Serializable]
    public enum ViewFlags
    {
        None = 0,

        Default = 1 << 0,
        DefaultPrice = 1 << 1,
        Stored = 1 << 3,
        Raw = 1 << 4
    }

    /// <summary>
    /// Values are implicit from Tick = 0 upward, so Daily is currently 6, and inserting a member in
    /// the middle renumbers every later one.
    /// </summary>
    public enum CommonInterval
    {
        Tick,
        Intraday1Minute, Intraday5Minutes, Intraday10Minutes, Intraday30Minutes, Intraday60Minutes,
        Daily, Weekly, Monthly, Quarterly, Yearly,
        Trades, Quotes, TradeAndQuotes
    }

    [Serializable]
    public enum TickDirection
    {
        Up, Down
    }

    /// <summary>
    /// None is 0, so it is the value of an unset RequestState.
    /// </summary>
    public enum RequestState
    {
        None,
        Live,
        Stale,
        Blending,
        Reload,
        Closed,
        PartialData,
        LoadPartial,
        LoadFailed,
        NotPermissioned
    }

    /// <summary>
    /// Values are implicit starting at None = 0. Inserting or reordering members renumbers the
    /// rest, which changes the meaning of any copy serialized by number.
    /// </summary>
    [Serializable]
    public enum InstrumentType
    {
        None,
        Cash,
        CashOption,
        MarketIndex,
        SpreadData,
        Futures,
        FuturesOption,
        MarketStats,
        Fund,
        TimeSeriesData,
        LinkedRecord,
        LargePage,
        SmallMonitorPage,
        SmallNonMonitorPage
    }

    [Serializable]
    public enum MarketSector
    {
        None,
        Forex,
        MoneyMarkets,
        TreasuryDebt,
        SovereignDebt,
        MortgageDebt,
        CorporateDebt,
        Equity,
        EquityLinked,
        Energy,
        CommoditiesSofts,
        CommoditiesBaseMetals,
        CommoditiesCoinsAndPreciousMetals,
        CommoditiesGrainsAndOilSeeds
    }

    [Serializable]
    public enum ValueType
    {
        None, Discount, OpenInterest, Price, Rate, Turnover, Volume
    }

    [Serializable]
    public enum TimezoneType
    {
        Instrument, GMT
    }

    /// <summary>
    /// This shares its name with the table IntervalType in the ReferenceData namespace, so
    /// references must be qualified when both namespaces are imported.
    /// </summary>
    [Serializable]
    public enum IntervalType
    {
        None,
        Tick,
        Minute,
        Daily,
        Weekly,
        Monthly,
        Quarterly,
        Yearly,
        Trades,
        Quotes,
        TradeAndQuotes
    }

    [Serializable]
    public enum EconomicDataPeriodicity
    {
        None, Weekly, Monthly, Quarterly, Yearly
    }

    [Serializable]
    public enum EconomicDataConsolidation
    {
        None, Last, Sum
    }

    [Serializable]
    public enum UnitFormat
    {
        None, Fraction, Decimal
    }

    /// <summary>
    /// None is 0, so a default-initialized error field reads as no error.
    /// </summary>
    public enum RequestErrorType
    {
        None,
        TooManyRequests,
        NoSuchRic,
        NoSuchFeed,
        NoSuchView,
        NoSuchInterval,
        NoSuchField,
        MaxRics,
        NotPermissioned,
        Timeout,
        Unspecified,
        OutOfRange
    }

    public enum UpdateType
    {
        None, ExistingPoint, NewPoint
    }

    /// <summary>
    /// Each Setup method has an overload taking the RIC and one without it; the builder's WithRic
    /// supplies the RIC in the latter case.
    /// </summary>
    public interface ITimeSeriesDataService : IService
    {
        IMetadataService Metadata { get; }

        ITimeSeriesDataRequestSetup SetupDataRequest(string ric);

        ITimeSeriesDataRequestSetup SetupDataRequest();

        ITimeSeriesDataSubscriptionSetup SetupDataSubscription(string ric);

        ITimeSeriesDataSubscriptionSetup SetupDataSubscription();

        /// <summary>
        /// errorCallback defaults to null, so callers may omit it, and the returned handle cancels
        /// the lookup.
        /// </summary>
        IViewListRequest GetViewList(string ric, string feed, Action<IEnumerable<View>> viewsCallback, Action<TimeSeriesError> errorCallback = null);

        IViewListRequest GetViewList(string ric, Action<IEnumerable<View>> viewsCallback, Action<TimeSeriesError> errorCallback = null);

        IFeedListRequest GetFeedList(Action<IEnumerable<Feed>> feedsCallback, Action<TimeSeriesError> errorCallback = null);
    }

    /// <summary>
    /// The handle is IDisposable, and Cancel returns IFeedListRequest so that Dispose can be
    /// chained after it.
    /// </summary>
    public interface IFeedListRequest : IDisposable
    {
        /// <summary>
        /// All response callbacks will be cease immediately after the method is invoked.
        /// </summary>
        IFeedListRequest Cancel();
    }

    public interface IViewListRequest : IDisposable
    {
        string Ric { get; }

        string Feed { get; }

        /// <summary>
        /// All response callbacks will be cease immediately after the method is invoked. 
        /// </summary>
        IViewListRequest Cancel();
    }

    /// <summary>
    /// This is a read-only view of the settings that a built request or subscription carries. From
    /// and To are nullable so a bound can stay open. NumberOfPoints is a plain int even though the
    /// setup's WithNumberOfPoints accepts int?.
    /// </summary>
    public interface IDataRequestBase
    {
        DateTime? From { get; }
        DateTime? To { get; }

        string Ric { get; }
        string Feed { get; }
        string View { get; }

        Interval Interval { get; }

        int NumberOfPoints { get; }

        TimezoneType TimeZone { get; }

        bool AdjustedPrice { get; }

        IEnumerable<string> Fields { get; }

        bool WithContinuation { get; }

        bool CorrectedData { get; }
    }

    public interface IRequestStatus
    {
        RequestState State { get; }
        RequestErrorType Error { get; }
        string Ric { get; }
    }

    /// <summary>
    /// Records is a sequence, so one update can carry several points for its Ric.
    /// </summary>
    public interface IDataUpdate
    {
        UpdateType UpdateType { get; }
        IEnumerable<IData> Records { get; }
        string Ric { get; }
    }

    /// <summary>
    /// Typed nullable properties are combined with a string-keyed dictionary, so values can also be
    /// read by field name; null in a property means no value.
    /// </summary>
    public interface ITradeData : IData, IDictionary<string, object>
    {
        double? BestAsk { get; }
        double? AskSize { get; }
        double? BestBid { get; }
        double? BidSize { get; }
        string ExchangeSequenceNumber { get; }
        DateTime? ExchangeTimestamp { get; }
        TickDirection? PriceTick { get; }
        double? TradeVolume { get; }
        double? TradePrice { get; }
        string Tag { get; }
        double? Last { get; }
        double? Vwap { get; }
        string VenueId { get; }
    }

    /// <summary>
    /// Every method except Create and CreateAndSend returns the builder, so settings can be chained
    /// in any order before one of those two ends the chain.
    /// </summary>
    public interface ITimeSeriesDataRequestSetup
    {
        ITimeSeriesDataRequestSetup From(DateTime? fromDate);

        ITimeSeriesDataRequestSetup To(DateTime? toDate);

        ITimeSeriesDataRequestSetup WithFeed(string feed);

        ITimeSeriesDataRequestSetup WithRic(string ric);

        ITimeSeriesDataRequestSetup WithInterval(CommonInterval interval);

        ITimeSeriesDataRequestSetup WithInterval(Interval interval);

        ITimeSeriesDataRequestSetup WithNumberOfPoints(int? numberOfPoints);

        ITimeSeriesDataRequestSetup WithAdjustedPrice(bool isAdjustedPrice);

        ITimeSeriesDataRequestSetup WithView(string view);

        ITimeSeriesDataRequestSetup WithTimeZone(TimezoneType timezone);

        /// <summary>
        /// The argument is a callback that configures the IRequestFilter it is given, rather than a
        /// filter object.
        /// </summary>
        ITimeSeriesDataRequestSetup WithFilter(Action<IRequestFilter> filterSetup);

        ITimeSeriesDataRequestSetup WithFields(IEnumerable<string> fields);

        /// <summary>
        /// The head field plus the params array guarantees at least one field for this overload.
        /// </summary>
        ITimeSeriesDataRequestSetup WithFields(string field, params string[] additionalFields);

        ITimeSeriesDataRequestSetup WithField(string field);

        ITimeSeriesDataRequestSetup WithAllFields();

        /// <summary>
        /// Tells the data tick vendor provider a request for corrected data
        /// </summary>
        /// <param name="dataIncludesCorrections">Used to identify if a request is for corrected data ONLY.</param>
        ITimeSeriesDataRequestSetup WithCorrectedData(bool dataIncludesCorrections);

        /// <summary>
        /// A callback is called to signal to the client that a correction is received
        /// </summary>
        /// <param name="correctionReceivedCallback">A correction received callback. It can be null.</param>
        ITimeSeriesDataRequestSetup OnCorrectionReceived(Action<DataChunk> correctionReceivedCallback);

        /// <summary>
        /// A callback for receiving historical data chunks
        /// </summary>
        /// <param name="dataReceivedCallback">A data received callback. It is mandatory.</param>
        ITimeSeriesDataRequestSetup OnDataReceived(Action<DataChunk> dataReceivedCallback);

        /// <summary>
        /// A callback for receiving status updates
        /// </summary>
        /// <param name="statusUpdatedCallback">A status updated callback. It can be null.</param>
        ITimeSeriesDataRequestSetup OnStatusUpdated(Action<IRequestStatus> statusUpdatedCallback);

        /// <summary>
        /// Create builds the request without sending it, so call Send on the result; CreateAndSend
        /// does both steps.
        /// </summary>
        ITimeSeriesDataRequest Create();

        ITimeSeriesDataRequest CreateAndSend();
    }

    /// <summary>
    /// Send and Cancel return the request, so that calls on it can be chained.
    /// </summary>
    public interface ITimeSeriesDataRequest : IDataRequestBase
    {
        ITimeSeriesDataRequest Send();

        ITimeSeriesDataRequest Cancel();
    }

    /// <summary>
    /// Mirrors the request builder, but also has WithAutoReload and OnDataUpdated, and finishes
    /// with Create or CreateAndStart instead of a send.
    /// </summary>
    public interface ITimeSeriesDataSubscriptionSetup
    {
        ITimeSeriesDataSubscriptionSetup From(DateTime? fromDate);

        ITimeSeriesDataSubscriptionSetup To(DateTime? toDate);

        ITimeSeriesDataSubscriptionSetup WithFeed(string feed);

        ITimeSeriesDataSubscriptionSetup WithRic(string ric);

        ITimeSeriesDataSubscriptionSetup WithInterval(CommonInterval interval);

        ITimeSeriesDataSubscriptionSetup WithInterval(Interval interval);

        ITimeSeriesDataSubscriptionSetup WithNumberOfPoints(int? numberOfPoints);

        ITimeSeriesDataSubscriptionSetup WithAdjustedPrice(bool isAdjustedPrice);

        ITimeSeriesDataSubscriptionSetup WithAutoReload(bool isAutoReload);

        ITimeSeriesDataSubscriptionSetup WithView(string view);

        ITimeSeriesDataSubscriptionSetup WithTimeZone(TimezoneType timezone);

        ITimeSeriesDataSubscriptionSetup WithFilter(Action<IRequestFilter> filterSetup);

        ITimeSeriesDataSubscriptionSetup WithFields(IEnumerable<string> fields);

        ITimeSeriesDataSubscriptionSetup WithFields(string field, params string[] additionalFields);

        ITimeSeriesDataSubscriptionSetup WithField(string field);

        ITimeSeriesDataSubscriptionSetup WithAllFields();

        ITimeSeriesDataSubscriptionSetup WithCorrectedData(bool dataIncludesCorrections);

        ITimeSeriesDataSubscriptionSetup OnCorrectionReceived(Action<DataChunk> correctionReceivedCallback);

        ITimeSeriesDataSubscriptionSetup OnDataReceived(Action<DataChunk> dataReceivedCallback);

        ITimeSeriesDataSubscriptionSetup OnStatusUpdated(Action<IRequestStatus> statusUpdatedCallback);

        ITimeSeriesDataSubscriptionSetup OnDataUpdated(Action<IDataUpdate> dataUpdatedCallback);

        ITimeSeriesDataSubscription Create();

        ITimeSeriesDataSubscription CreateAndStart();
    }

    /// <summary>
    /// Start and Stop return the subscription for chaining, and because it is IDisposable a using
    /// block can release it.
    /// </summary>
    public interface ITimeSeriesDataSubscription : IDataRequestBase, IDisposable
    {
        ITimeSeriesDataSubscription Start();

        ITimeSeriesDataSubscription Stop();
    }

    /// <summary>
    /// Each In/NotIn rule comes in two forms: a params overload that needs at least one value, and
    /// an IEnumerable overload.
    /// </summary>
    public interface IRequestFilter
    {
        IRequestFilter VenueIn(IEnumerable<string> venues);

        IRequestFilter VenueIn(string venue, params string[] additionalVenues);

        IRequestFilter VenueNotIn(IEnumerable<string> venues);

        IRequestFilter VenueNotIn(string venue, params string[] additionalVenues);

        IRequestFilter ContributorIn(IEnumerable<string> contributors);

        IRequestFilter ContributorIn(string contributor, params string[] additionalContributors);

        IRequestFilter ContributorNotIn(IEnumerable<string> contributors);

        IRequestFilter ContributorNotIn(string contributor, params string[] additionalContributors);

        IRequestFilter BrokerIn(IEnumerable<string> brokers);

        IRequestFilter BrokerIn(string broker, params string[] additionalBrokers);

        IRequestFilter BrokerNotIn(IEnumerable<string> brokers);

        IRequestFilter BrokerNotIn(string broker, params string[] additionalBrokers);

        /// <summary>
        /// These step to a field filter whose comparison methods return IRequestFilter, so each
        /// field condition is completed before the chain continues.
        /// </summary>
        IRequestStringFieldFilter StringValueOfField(string fieldName);

        IRequestNumericFieldFilter NumericValueOfField(string fieldName);

        /// <summary>
        /// Defines whether the result set contains records for out-of-sessions time ranges or not.
        /// </summary>
        IRequestFilter IncludeOutOfSessionRecords(bool include);
    }

    public interface IRequestNumericFieldFilter
    {
        IRequestFilter GreaterOrEqual(double compareValue);

        IRequestFilter LessOrEqual(double compareValue);
    }

    public interface IRequestStringFieldFilter
    {
        IRequestFilter In(string fieldValue, params string[] additionalFieldValues);

        IRequestFilter In(IEnumerable<string> fieldValues);

        IRequestFilter NotIn(string fieldValue, params string[] additionalFieldValues);

        IRequestFilter NotIn(IEnumerable<string> fieldValues);
    }

    public interface IResponseStatus
    {
        bool HasError { get; }
        RequestErrorType ErrorType { get; }
        string ErrorMessage { get; }
    }
}
