/*
 * Routes callbacks from the TimeSeries IPC service to the handlers registered under each request
 * id. Callers first register a request and its handlers, and later unregister them. Incoming
 * time-series records go to the data, correction or update handler according to their reception
 * flags. Metadata records collect in one response buffer per request id and record type, which is
 * flushed on the last chunk, while errors and status changes go to every status handler of the
 * request. Reaching the end of a request revokes its cancellation through a weakly held reference,
 * and callbacks for unknown ids are logged as warnings and dropped.
 */
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata;
using CyvaVio.Eikon.Ipc;
using IRawTimeSeriesServiceCallback = CyvaVio.Eikon.Ipc.Stubs.IRawTimeSeriesServiceCallback;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    /// <summary>
    /// Implements the raw service callback interface, so the IPC layer calls it, and also exposes
    /// registration methods. Every table is a plain Dictionary keyed by request id with no locking
    /// here, so registration and callbacks are expected not to run at the same moment.
    /// </summary>
    internal class ServiceCallbackManager : IRawTimeSeriesServiceCallback
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        #region [ Fields ]

        /// <summary>
        /// Per request: the handler, the string passed through to every DataChunk as its third
        /// argument, and the timezone used to convert each record. Only one entry is allowed per
        /// id, because a duplicate Add throws.
        /// </summary>
        private readonly IDictionary<int, Tuple<Action<DataChunk>, string, TimezoneType>> correctionReceivedCallbacks;
        private readonly IDictionary<int, Tuple<Action<DataChunk>, string, TimezoneType>> dataReceivedCallbacks;
        private readonly IDictionary<int, Tuple<Action<IDataUpdate>, string, TimezoneType>> dataUpdatedCallbacks;
        /// <summary>
        /// Weak references let a request object be garbage-collected even while it is still
        /// registered here. TryRevokeCancellation therefore has to cope with a dead target.
        /// </summary>
        private readonly IDictionary<int, WeakReference> pendingRequests;
        /// <summary>
        /// Keyed by request id and record type together, so one request can have separate buffers
        /// for different metadata kinds, for example (7, typeof(A)) and (7, typeof(B)). Tuple
        /// equality is structural, so a freshly built key finds the stored entry.
        /// </summary>
        private readonly IDictionary<Tuple<int, Type>, ResponseBuffer> responseBuffers;
        /// <summary>
        /// Unlike the other handler tables, this one holds a list of status handlers per id. The
        /// string comes from the first registration for that id.
        /// </summary>
        private readonly IDictionary<int, Tuple<List<Action<IRequestStatus>>, string>> statusCallbacks;

        #endregion

        #region [ ctor ]

        public ServiceCallbackManager()
        {
            dataReceivedCallbacks = new Dictionary<int, Tuple<Action<DataChunk>, string, TimezoneType>>();
            correctionReceivedCallbacks = new Dictionary<int, Tuple<Action<DataChunk>, string, TimezoneType>>();
            dataUpdatedCallbacks = new Dictionary<int, Tuple<Action<IDataUpdate>, string, TimezoneType>>();
            pendingRequests = new Dictionary<int, WeakReference>();
            responseBuffers = new Dictionary<Tuple<int, Type>, ResponseBuffer>();
            statusCallbacks = new Dictionary<int, Tuple<List<Action<IRequestStatus>>, string>>();
        }

        #endregion

        #region [ IRawTimeSeriesServiceCallback members ]

        /// <summary>
        /// The checks run in a fixed order, so the Correction flag wins over Update, and Update
        /// wins over plain data. For example, Correction|Update|LastChunk goes only to the
        /// correction handler, with isLast = true. The records array is passed straight to Select,
        /// so it is expected to be non-null here.
        /// </summary>
        public void OnDataReceived(int requestId, TSDataRecord[] records, TSDataReceptionType receptionType)
        {
            if (receptionType.HasFlag(TSDataReceptionType.Correction))
            {
                Tuple<Action<DataChunk>, string, TimezoneType> correctionReceivedCallback;
                if (correctionReceivedCallbacks.TryGetValue(requestId, out correctionReceivedCallback))
                {
                    bool isLast = receptionType.HasFlag(TSDataReceptionType.LastChunk);

                    // Select is deferred, so each Data object is built with the registered
                    // timezone only when the receiver enumerates the chunk.
                    correctionReceivedCallback.Item1(new DataChunk(
                        isLast,
                        records.Select(r => new Data(r, correctionReceivedCallback.Item3)),
                        correctionReceivedCallback.Item2));
                }
                else
                {
                    Logger.Warn(CultureInfo.InvariantCulture,
                        m => m("OnDataReceived correction callback received on unregistered request (Id={0})", requestId));
                }
            }
            else if (receptionType.HasFlag(TSDataReceptionType.Update))
            {
                Tuple<Action<IDataUpdate>, string, TimezoneType> dataUpdatedCallback;
                if (dataUpdatedCallbacks.TryGetValue(requestId, out dataUpdatedCallback))
                {
                    // Update|NewPoint gives NewPoint. Update alone, or Update with any flags other
                    // than NewPoint, gives ExistingPoint.
                    UpdateType updateType =
                        receptionType.HasFlag(TSDataReceptionType.NewPoint) ? UpdateType.NewPoint : UpdateType.ExistingPoint;

                    dataUpdatedCallback.Item1(new DataUpdate(
                        updateType,
                        records.Select(r => new Data(r, dataUpdatedCallback.Item3)),
                        dataUpdatedCallback.Item2));
                }
                else
                {
                    Logger.Warn(CultureInfo.InvariantCulture,
                        m => m("OnDataReceived update callback received on unregistered request (Id={0})", requestId));
                }
            }
            else
            {
                Tuple<Action<DataChunk>, string, TimezoneType> dataReceivedCallback;
                if (dataReceivedCallbacks.TryGetValue(requestId, out dataReceivedCallback))
                {
                    // Only the plain data path revokes cancellation on the last chunk. Corrections
                    // and updates never do, even with LastChunk set.
                    bool isLast = receptionType.HasFlag(TSDataReceptionType.LastChunk);
                    if (isLast)
                    {
                        // Revocation happens before the handler runs, so the handler already sees
                        // the request as no longer cancellable.
                        this.TryRevokeCancellation(requestId);
                    }

                    dataReceivedCallback.Item1(new DataChunk(
                        isLast,
                        records.Select(r => new Data(r, dataReceivedCallback.Item3)),
                        dataReceivedCallback.Item2));
                }
                else
                {
                    Logger.Warn(CultureInfo.InvariantCulture,
                        m => m("OnDataReceived data callback received on unregistered request (Id={0})", requestId));
                }
            }
        }

        /// <summary>
        /// A view list arrives in a single call, so the buffer is always flushed immediately.
        /// </summary>
        public void OnViewListReceived(int requestId, TSViewListRecord[] records)
        {
            DispatchResponse(requestId, records.ToViews(), true);
        }

        public void OnAssetTradingSessionReceived(int requestId, TSAssetTradingSessionRecord[] records, TSDataReceptionType receptionType)
        {
            // A null records array appends nothing but still lets LastChunk flush whatever the
            // buffer already holds.
            DispatchResponse(requestId, records == null ? null : records.ToTradingSessions(), receptionType.HasFlag(TSDataReceptionType.LastChunk));
        }

        public void OnAssetHolidayReceived(int requestId, TSAssetHolidayRecord[] records, TSDataReceptionType receptionType)
        {
            DispatchResponse(requestId, records == null ? null : records.ToHolidays(), receptionType.HasFlag(TSDataReceptionType.LastChunk));
        }

        public void OnAssetQualifierReceived(int requestId, TSAssetQualifierRecord[] records, TSDataReceptionType receptionType)
        {
        }

        public void OnAssetEconDataReceived(int requestId, TSAssetEconDataRecord[] records, TSDataReceptionType receptionType)
        {
            DispatchResponse(requestId, records == null ? null : records.ToEconomicDatas(), receptionType.HasFlag(TSDataReceptionType.LastChunk));
        }

        public void OnAssetConversionReceived(int requestId, TSAssetConversionRecord[] records, TSDataReceptionType receptionType)
        {
            DispatchResponse(requestId, records == null ? null : records.ToConversionFactors(), receptionType.HasFlag(TSDataReceptionType.LastChunk));
        }

        /// <summary>
        /// Single-record handlers wrap the record in a one-element array, so they share the
        /// IEnumerable buffering path with the array handlers. Each buffer is keyed by its own
        /// metadata type.
        /// </summary>
        public void OnAssetDataReceived(int requestId, TSAssetDataRecord record, TSDataReceptionType receptionType)
        {
            DispatchResponse(requestId, record != null ? new[] { new CommonMetadata(record) } : null, receptionType.HasFlag(TSDataReceptionType.LastChunk));
        }

        public void OnAssetCurrencyReceived(int requestId, TSAssetCurrencyRecord record, TSDataReceptionType receptionType)
        {
            DispatchResponse(requestId, record != null ? new[] { new Currency(record) } : null, receptionType.HasFlag(TSDataReceptionType.LastChunk));
        }

        public void OnAssetUnitReceived(int requestId, TSAssetUnitRecord record, TSDataReceptionType receptionType)
        {
            DispatchResponse(requestId, record != null ? new[] { new Unit(record) } : null, receptionType.HasFlag(TSDataReceptionType.LastChunk));
        }

        public void OnAssetTimezoneReceived(int requestId, TSAssetTimezoneRecord record, TSDataReceptionType receptionType)
        {
            DispatchResponse(requestId, record != null ? new[] { new Timezone(record) } : null, receptionType.HasFlag(TSDataReceptionType.LastChunk));
        }

        public void OnAssetExchangeReceived(int requestId, TSAssetExchangeRecord record, TSDataReceptionType receptionType)
        {
            DispatchResponse(requestId, record != null ? new[] { new Exchange(record) } : null, receptionType.HasFlag(TSDataReceptionType.LastChunk));
        }

        public void OnFeedsReceived(int requestId, TSFeedRecord[] records, TSDataReceptionType receptionType) 
        {
            DispatchResponse(requestId, records == null ? null : records.ToFeeds(), receptionType.HasFlag(TSDataReceptionType.LastChunk));
        }

        /// <summary>
        /// The error is logged even when no status handler exists for the id. Cancellation is
        /// revoked before any handler runs, and each handler receives its own RequestStatus
        /// instance.
        /// </summary>
        public void OnError(int requestId, TSErrorType errorType, string errorMessage)
        {
            Logger.Error(CultureInfo.InvariantCulture,
                m => m("Error {0} received from TimeSeries data service : {1}", errorType, errorMessage));

            Tuple<List<Action<IRequestStatus>>, string> statusCallback;
            if (statusCallbacks.TryGetValue(requestId, out statusCallback))
            {
                // An error ends the request, so it counts as completion just like a final chunk.
                this.TryRevokeCancellation(requestId);

                foreach (var callback in statusCallback.Item1)
                {
                    callback(new RequestStatus(errorType, statusCallback.Item2));
                }
            }
            else
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("OnError callback received on unregistered request (Id={0})", requestId));
            }
        }

        /// <summary>
        /// Every status change revokes cancellation, not only terminal ones, before notifying all
        /// handlers in registration order.
        /// </summary>
        public void OnStatusChanged(int requestId, TSRequestStatus status)
        {
            Tuple<List<Action<IRequestStatus>>, string> statusCallback;
            if (statusCallbacks.TryGetValue(requestId, out statusCallback))
            {
                this.TryRevokeCancellation(requestId);

                foreach (var callback in statusCallback.Item1)
                {
                    callback(new RequestStatus(status, statusCallback.Item2));
                }
            }
            else
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("OnStatusChanged callback received on unregistered request (Id={0})", requestId));
            }
        }

        #endregion

        #region [ Private Methods ]

        /// <summary>
        /// Used by all completion paths (last data chunk, buffer flush, error, status change). An
        /// unregistered id only produces a warning, so late callbacks after UnregisterRequest do
        /// not throw.
        /// </summary>
        private void TryRevokeCancellation(int requestId)
        {
            WeakReference requestReference;
            if (pendingRequests.TryGetValue(requestId, out requestReference))
            {
                // A dead entry is removed, but execution continues. Target is then null, so the
                // request check below skips revocation.
                if (!requestReference.IsAlive)
                {
                    // Discard the obsolete reference to free memory
                    pendingRequests.Remove(requestId);
                }

                // Revocation applies to any RequestBase, except a DataRequestBase whose
                // WithContinuation is set. Such a subscription stays cancellable after its first
                // completion signal.
                var request = requestReference.Target as RequestBase;
                var subscription = request as DataRequestBase;
                if (request != null && (subscription == null || !subscription.WithContinuation))
                {
                    request.RevokeCancellation();
                }
            }
            else
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot revoke cancellation for request id = {0}", requestId));
            }
        }
        
        /// <summary>
        /// Generic over the converted record type, which must match the TRecord used in
        /// RegisterResponseCallback or the key lookup misses. Records accumulate across chunks
        /// until shouldFlush is true.
        /// </summary>
        private void DispatchResponse<TRecord>(int requestId, IEnumerable<TRecord> records, bool shouldFlush)
        {
            var key = new Tuple<int, Type>(requestId, typeof(TRecord));
            ResponseBuffer<TRecord> responseBuffer;
            if (responseBuffers.TryGetValue(key, out responseBuffer))
            {
                if (records != null)
                {
                    responseBuffer.AppendRecords(records);
                }

                // Cancellation is revoked before the flush, so handlers run after the request is
                // already marked complete. The buffer stays registered after flushing.
                if (shouldFlush)
                {
                    TryRevokeCancellation(requestId);
                    responseBuffer.Flush();
                }
            }
            else
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("No data callback attached to request Id = {0}", requestId));
            }
        }

        #endregion

        #region [ Registration members ]

        /// <summary>
        /// Dictionary.Add throws on a duplicate id, so a request id must be unregistered before it
        /// can be reused.
        /// </summary>
        public void RegisterRequest(int requestId, RequestBase request)
        {
            Ensure.ArgumentNotNull(request, "request");

            Logger.Trace(CultureInfo.InvariantCulture, m => m("RegisterRequest({0})", requestId));
            pendingRequests.Add(requestId, new WeakReference(request));
        }

        /// <summary>
        /// Removing an unknown id throws instead of being ignored, so each RegisterRequest must be
        /// paired with exactly one UnregisterRequest.
        /// </summary>
        public void UnregisterRequest(int requestId)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("UnregisterRequest({0})", requestId));
            bool isRemoved = pendingRequests.Remove(requestId);
            if (!isRemoved)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                    "No request registered for id = {0}", requestId));
            }
        }

        /// <summary>
        /// The timezone is captured at registration and applied to every record later delivered for
        /// this id.
        /// </summary>
        public void RegisterDataReceivedCallback(int requestId, Action<DataChunk> callback, string ric, TimezoneType timezoneType)
        {
            Ensure.ArgumentNotNull(callback, "callback");

            dataReceivedCallbacks.Add(requestId, new Tuple<Action<DataChunk>, string, TimezoneType>(callback, ric, timezoneType));
        }

        public void UnregisterDataReceivedCallback(int requestId)
        {
            bool isRemoved = dataReceivedCallbacks.Remove(requestId);
            if (!isRemoved)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                    "No data received callback registered for request id = {0}", requestId));
            }
        }

        public void RegisterCorrectionReceivedCallback(int requestId, Action<DataChunk> callback, string ric, TimezoneType timezoneType)
        {
            Ensure.ArgumentNotNull(callback, "callback");

            correctionReceivedCallbacks.Add(requestId, new Tuple<Action<DataChunk>, string, TimezoneType>(callback, ric, timezoneType));
        }

        public void UnregisterCorrectionReceivedCallback(int requestId)
        {
            bool isRemoved = correctionReceivedCallbacks.Remove(requestId);
            
            if (!isRemoved)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                    "No correction received callback registered for request id = {0}", requestId));
            }
        }

        public void RegisterDataUpdatedCallback(int requestId, Action<IDataUpdate> callback, string ric, TimezoneType timezoneType)
        {
            Ensure.ArgumentNotNull(callback, "callback");

            dataUpdatedCallbacks.Add(requestId, new Tuple<Action<IDataUpdate>, string, TimezoneType>(callback, ric, timezoneType));
        }

        public void UnregisterDataUpdatedCallback(int requestId)
        {
            bool isRemoved = dataUpdatedCallbacks.Remove(requestId);
            if (!isRemoved)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                    "No data updated callback registered for request id = {0}", requestId));
            }
        }

        /// <summary>
        /// Several handlers can share one id. The string from the first registration is kept, and
        /// later values are ignored.
        /// </summary>
        public void RegisterStatusCallback(int requestId, Action<IRequestStatus> callback, string ric)
        {
            Ensure.ArgumentNotNull(callback, "callback");

            Tuple<List<Action<IRequestStatus>>, string> statusCallback;
            if (!statusCallbacks.TryGetValue(requestId, out statusCallback))
            {
                statusCallbacks.Add(requestId, statusCallback = new Tuple<List<Action<IRequestStatus>>, string>(new List<Action<IRequestStatus>>(), ric));
            }
            // The same handler added twice is invoked twice, since the list holds duplicates.
            statusCallback.Item1.Add(callback);
        }

        /// <summary>
        /// Drops the whole handler list for the id at once. There is no way to remove a single
        /// status handler.
        /// </summary>
        public void UnregisterStatusCallback(int requestId)
        {
            bool isRemoved = statusCallbacks.Remove(requestId);
            if (!isRemoved)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                    "No status callback registered for request id = {0}", requestId));
            }

        }
        /// <summary>
        /// The first registration for a (request id, type) pair creates the buffer. Later ones
        /// attach extra handlers to the same buffer, so all of them see the same flushed records.
        /// </summary>
        public void RegisterResponseCallback<TRecord>(int requestId, Action<DataResponse<IEnumerable<TRecord>>> callback)
        {
            Ensure.ArgumentNotNull(callback, "callback");

            ResponseBuffer responseBuffer;
            var key = new Tuple<int, Type>(requestId, typeof(TRecord));
            if (!responseBuffers.TryGetValue(key, out responseBuffer))
            {
                responseBuffers.Add(key, new ResponseBuffer<TRecord>(callback));
            }
            else
            {
                responseBuffer.AddResponseCallback(callback);
            }
        }

        /// <summary>
        /// Collects every buffer whose key has this request id, whatever its record type, and
        /// throws if there are none. The keys are copied into a list first, because removing
        /// entries while enumerating Keys would invalidate the enumeration.
        /// </summary>
        public void UnregisterAllResponseCallbacks(int requestId)
        {
            var keys = responseBuffers.Keys.Where(k => k.Item1 == requestId).ToList();
            if (keys.Any() == false)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                        "No response callback registered for request id = {0}", requestId));
            }

            foreach (var key in keys)
            {
                bool isRemoved = responseBuffers.Remove(key);
                
                if (!isRemoved)
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                        "No response callback registered for request id = {0} and record type {1}", key.Item1, key.Item2.FullName));
                }
            }
        }

        /// <summary>
        /// Removes one handler from the typed buffer. The buffer itself stays registered even if it
        /// no longer has any handlers.
        /// </summary>
        public void UnregisterResponseCallback<TRecord>(int requestId, Action<DataResponse<IEnumerable<TRecord>>> callback)
        {
            Ensure.ArgumentNotNull(callback, "callback");

            var key = new Tuple<int, Type>(requestId, typeof(TRecord));
            ResponseBuffer responseBuffer;
            if (!responseBuffers.TryGetValue(key, out responseBuffer))
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                    "No response callback registered for request id = {0} and record type {1}", key.Item1, key.Item2.FullName));
            }

            // This uses the same delegate equality the buffer applies, so an equal delegate
            // instance must be passed to find the handler.
            bool isRemoved = responseBuffer.RemoveResponseCallback(callback);
            if (!isRemoved)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
                    "This callback is not registered for request id = {0} and record type {1}", key.Item1, key.Item2.FullName));
            }
        }

        #endregion

    }
}
