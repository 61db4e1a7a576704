/*
 * Forwards IRawTimeSeriesServiceCallback notifications over a bus. Each callback method turns its
 * arguments into a matching request DTO, stamps it with a fresh call id from CreateNewCallId, and
 * hands it to PostDto together with a fixed method index. The constructor registers the fifteen
 * callback names with ProxyBase in the same order the index constants count from 0 to 14. Null
 * record arrays become empty DTO arrays, while a null single record stays null. Any exception
 * raised while building or posting a request is logged and swallowed, so callers never see a
 * failure. Two proxies are equal when their StubId values match.
 */
using System;
using System.Globalization;
using Common.Logging;
using System.Linq;
using CyvaVio.Eikon;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using CyvaVio.Eikon.Ipc.Infra.Controller;
using CyvaVio.Eikon.Ipc.Infra.Stubs;

using FormatMessageHandler = Common.Logging.FormatMessageHandler;

namespace CyvaVio.Eikon.Ipc {
    /// <summary>
    /// Every interface method follows one pattern: get a call id, build one request object, call
    /// PostDto once, and log instead of rethrowing. None of them returns data to the caller.
    /// </summary>
    public class RawTimeSeriesServiceCallbackProxyImpl : ProxyBase, IRawTimeSeriesServiceCallback {
        /// <summary>
        /// One logger is shared by all instances, and only the catch blocks use it.
        /// </summary>
        static readonly Common.Logging.ILog Logger = Common.Logging.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The fifteen IndexOf constants run 0 to 14 in the same order as the AddMethod calls in
        /// the constructor, and each callback passes its own constant to PostDto. When adding,
        /// removing or reordering a callback, change both lists together so the numbers stay in
        /// step with the registration order.
        /// </summary>
        static readonly int IndexOf_OnDataReceived = 0;
        static readonly int IndexOf_OnViewListReceived = 1;
        static readonly int IndexOf_OnAssetTradingSessionReceived = 2;
        static readonly int IndexOf_OnAssetHolidayReceived = 3;
        static readonly int IndexOf_OnAssetQualifierReceived = 4;
        static readonly int IndexOf_OnAssetEconDataReceived = 5;
        static readonly int IndexOf_OnAssetConversionReceived = 6;
        static readonly int IndexOf_OnAssetDataReceived = 7;
        static readonly int IndexOf_OnAssetCurrencyReceived = 8;
        static readonly int IndexOf_OnAssetUnitReceived = 9;
        static readonly int IndexOf_OnAssetTimezoneReceived = 10;
        static readonly int IndexOf_OnAssetExchangeReceived = 11;
        static readonly int IndexOf_OnFeedsReceived = 12;
        /// <summary>
        /// OnError and OnStatusChanged are the only callbacks whose requests carry no records, just
        /// the request id and one enum value (plus the message for OnError).
        /// </summary>
        static readonly int IndexOf_OnError = 13;
        static readonly int IndexOf_OnStatusChanged = 14;
        
        /// <summary>
        /// Holds the receive timeout given to the full constructor. Instances made through the
        /// four-argument constructor or GetProxyForStubID get 30 seconds here.
        /// </summary>
        readonly TimeSpan globalTimeout;

        /// <summary>
        /// The base class receives the bus, both remoting service objects, the stub id and the
        /// interface name "IRawTimeSeriesServiceCallback". The body then records the timeout and
        /// registers every callback name with ProxyStubOptions.NONE.
        /// </summary>
        public RawTimeSeriesServiceCallbackProxyImpl(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, String stubId, TimeSpan globalReceiveTimeout)
          : base(bus, proxyServices, stubServices, stubId, "IRawTimeSeriesServiceCallback") {

            globalTimeout = globalReceiveTimeout;

            // Registration order is significant here: OnDataReceived is registered first and is
            // posted with index 0, and OnStatusChanged is registered last and is posted with index
            // 14.
            this.AddMethod("OnDataReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnViewListReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnAssetTradingSessionReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnAssetHolidayReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnAssetQualifierReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnAssetEconDataReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnAssetConversionReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnAssetDataReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnAssetCurrencyReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnAssetUnitReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnAssetTimezoneReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnAssetExchangeReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnFeedsReceived", ProxyStubOptions.NONE);
            this.AddMethod("OnError", ProxyStubOptions.NONE);
            this.AddMethod("OnStatusChanged", ProxyStubOptions.NONE);
        }

        /// <summary>
        /// Convenience constructor that chains to the full one with a fixed 30-second receive
        /// timeout.
        /// </summary>
        public RawTimeSeriesServiceCallbackProxyImpl(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, String stubId)
          : this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30)) {
        }

        /// <summary>
        /// Builds a fresh proxy on every call, using the default 30-second timeout. Because Equals
        /// compares StubId, two proxies built for the same stubID compare equal even though they
        /// are separate objects.
        /// </summary>
        public static IRawTimeSeriesServiceCallback GetProxyForStubID(String stubID, IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices) {
                     
            IRawTimeSeriesServiceCallback proxy = new RawTimeSeriesServiceCallbackProxyImpl(bus, proxyServices, stubServices, stubID);

            return proxy;
        }

        /// <summary>
        /// Sends a batch of time-series data records. The receptionType value is passed through
        /// with the batch unchanged.
        /// </summary>
        public void OnDataReceived(Int32 requestId, TSDataRecord[] records, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            // The call id is obtained before the try block and copied into the request through its
            // CallId property.
            var callId = CreateNewCallId();

            try
            {
                // A null records array becomes an empty DTO array, so the request never holds null
                // records. For example, three records give three DTOs in the same order. ToArray
                // runs the conversion right away inside the try, so if any single record fails to
                // convert, the whole call is logged and nothing is posted. The enum is converted
                // through Int32, which maps by numeric value rather than by name.
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnDataReceived_Request
                {
                    requestId = requestId,
                    records = (records ?? Enumerable.Empty<Ipc.TSDataRecord>()).Select(dto => Ipc.TSDataRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray(),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                // Posts with index 0, which matches the first AddMethod registration.
                PostDto(IndexOf_OnDataReceived, obj);
            }
            catch (Exception e)
            {
                // The message lambda is the Common.Logging deferred-format form, so the text is
                // only built if error logging is enabled. The exception is passed along so its
                // stack trace is logged.
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Unlike the other array callbacks, this request has no receptionType, so only the request
        /// id, the converted view-list records and the call id are sent.
        /// </summary>
        public void OnViewListReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSViewListRecord[] records) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnViewListReceived_Request
                {
                    requestId = requestId,
                    records = (records ?? Enumerable.Empty<Ipc.TSViewListRecord>()).Select(dto => Ipc.TSViewListRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray(),
                    CallId = callId,
                };
                PostDto(IndexOf_OnViewListReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Same flow as OnDataReceived for trading-session records: null becomes an empty array,
        /// each record is converted in order, and the batch is posted with index 2.
        /// </summary>
        public void OnAssetTradingSessionReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSAssetTradingSessionRecord[] records, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnAssetTradingSessionReceived_Request
                {
                    requestId = requestId,
                    records = (records ?? Enumerable.Empty<Ipc.TSAssetTradingSessionRecord>()).Select(dto => Ipc.TSAssetTradingSessionRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray(),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnAssetTradingSessionReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Holiday records follow the array pattern and are posted with index 3. One record that
        /// fails to convert drops the whole batch after logging.
        /// </summary>
        public void OnAssetHolidayReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSAssetHolidayRecord[] records, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnAssetHolidayReceived_Request
                {
                    requestId = requestId,
                    records = (records ?? Enumerable.Empty<Ipc.TSAssetHolidayRecord>()).Select(dto => Ipc.TSAssetHolidayRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray(),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnAssetHolidayReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Qualifier records follow the array pattern and are posted with index 4.
        /// </summary>
        public void OnAssetQualifierReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSAssetQualifierRecord[] records, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnAssetQualifierReceived_Request
                {
                    requestId = requestId,
                    records = (records ?? Enumerable.Empty<Ipc.TSAssetQualifierRecord>()).Select(dto => Ipc.TSAssetQualifierRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray(),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnAssetQualifierReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Economic-data records follow the array pattern and are posted with index 5.
        /// </summary>
        public void OnAssetEconDataReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSAssetEconDataRecord[] records, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnAssetEconDataReceived_Request
                {
                    requestId = requestId,
                    records = (records ?? Enumerable.Empty<Ipc.TSAssetEconDataRecord>()).Select(dto => Ipc.TSAssetEconDataRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray(),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnAssetEconDataReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Conversion records follow the array pattern and are posted with index 6.
        /// </summary>
        public void OnAssetConversionReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSAssetConversionRecord[] records, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnAssetConversionReceived_Request
                {
                    requestId = requestId,
                    records = (records ?? Enumerable.Empty<Ipc.TSAssetConversionRecord>()).Select(dto => Ipc.TSAssetConversionRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray(),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnAssetConversionReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// First of the single-record callbacks. Here a null record is sent as a null DTO instead
        /// of being replaced, so the receiving side must accept a missing record.
        /// </summary>
        public void OnAssetDataReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSAssetDataRecord record, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                // The null check keeps CreateDTOObjectFromAPIObject from being called with null.
                // Any non-null record is converted exactly once.
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnAssetDataReceived_Request
                {
                    requestId = requestId,
                    record = record == null ? null : Ipc.TSAssetDataRecordDTO.CreateDTOObjectFromAPIObject(record),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnAssetDataReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Single currency record: null stays null, and the request is posted with index 8.
        /// </summary>
        public void OnAssetCurrencyReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSAssetCurrencyRecord record, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnAssetCurrencyReceived_Request
                {
                    requestId = requestId,
                    record = record == null ? null : Ipc.TSAssetCurrencyRecordDTO.CreateDTOObjectFromAPIObject(record),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnAssetCurrencyReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Single unit record: null stays null, and the request is posted with index 9.
        /// </summary>
        public void OnAssetUnitReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSAssetUnitRecord record, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnAssetUnitReceived_Request
                {
                    requestId = requestId,
                    record = record == null ? null : Ipc.TSAssetUnitRecordDTO.CreateDTOObjectFromAPIObject(record),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnAssetUnitReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Single timezone record: null stays null, and the request is posted with index 10.
        /// </summary>
        public void OnAssetTimezoneReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSAssetTimezoneRecord record, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnAssetTimezoneReceived_Request
                {
                    requestId = requestId,
                    record = record == null ? null : Ipc.TSAssetTimezoneRecordDTO.CreateDTOObjectFromAPIObject(record),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnAssetTimezoneReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Single exchange record: null stays null, and the request is posted with index 11.
        /// </summary>
        public void OnAssetExchangeReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSAssetExchangeRecord record, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnAssetExchangeReceived_Request
                {
                    requestId = requestId,
                    record = record == null ? null : Ipc.TSAssetExchangeRecordDTO.CreateDTOObjectFromAPIObject(record),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnAssetExchangeReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Feed records go back to the array pattern, with null becoming an empty array, and are
        /// posted with index 12.
        /// </summary>
        public void OnFeedsReceived(Int32 requestId, CyvaVio.Eikon.Ipc.TSFeedRecord[] records, CyvaVio.Eikon.Ipc.TSDataReceptionType receptionType) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnFeedsReceived_Request
                {
                    requestId = requestId,
                    records = (records ?? Enumerable.Empty<Ipc.TSFeedRecord>()).Select(dto => Ipc.TSFeedRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray(),
                    receptionType = (Ipc.TSDataReceptionTypeDTO)(Int32)(receptionType),
                    CallId = callId,
                };
                PostDto(IndexOf_OnFeedsReceived, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Sends an error for one request. The message string is copied into the request as given,
        /// including null. The error type crosses as its numeric value, so if errorType holds 3,
        /// the DTO field holds 3.
        /// </summary>
        public void OnError(Int32 requestId, CyvaVio.Eikon.Ipc.TSErrorType errorType, String errorMessage) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnError_Request
                {
                    requestId = requestId,
                    errorType = (Ipc.TSErrorTypeDTO)(Int32)(errorType),
                    errorMessage = errorMessage,
                    CallId = callId,
                };
                PostDto(IndexOf_OnError, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
        /// <summary>
        /// Reports a request status change. Only the numeric value of the status enum and the
        /// request id are sent, and the request is posted with index 14, the last registered
        /// method.
        /// </summary>
        public void OnStatusChanged(Int32 requestId, CyvaVio.Eikon.Ipc.TSRequestStatus status) {
            var callId = CreateNewCallId();

            try
            {
                var obj = new Ipc.IRawTimeSeriesServiceCallback_OnStatusChanged_Request
                {
                    requestId = requestId,
                    status = (Ipc.TSRequestStatusDTO)(Int32)(status),
                    CallId = callId,
                };
                PostDto(IndexOf_OnStatusChanged, obj);
            }
            catch (Exception e)
            {
                Logger.Error(
                    CultureInfo.InvariantCulture,
                    (m) => m("An error occured while posting DTO to wire."),
                    e
                );
            }
        }
  
        /// <summary>
        /// Equality depends only on StubId, so proxies on different buses or with different
        /// timeouts still compare equal when their stub ids match.
        /// </summary>
        override public bool Equals(Object obj) {
            if (obj == null) return false;
            // The as cast returns null for any other type, including other proxy classes, which
            // then compare unequal.
            var other = obj as RawTimeSeriesServiceCallbackProxyImpl;
            // Casting to Object makes this a reference null check rather than a call to any ==
            // overload.
            if ((Object)other == null) return false;
            return this.StubId == other.StubId;
        }

        /// <summary>
        /// Hashes StubId, the same value Equals compares, so equal proxies always produce equal
        /// hash codes in dictionaries and sets.
        /// </summary>
        override public int GetHashCode() {
            return this.StubId.GetHashCode();
        }
    }
}
