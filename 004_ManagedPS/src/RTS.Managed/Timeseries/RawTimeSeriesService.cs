/*
 * Pairs a request interface for time series data with the callback interface that delivers the
 * results. A client, identified by a cookie string, hands its callback to SetClientListener. The
 * request methods take that cookie plus an integer request id, and every callback method carries a
 * request id as well, which is what lets replies be matched to requests. Asset replies are split
 * into one callback per record category.
 */
using System;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.Stubs
{
    public interface IRawTimeSeriesService
    {
        TSResult SetClientListener(String clientCookie, CyvaVio.Eikon.Ipc.IRawTimeSeriesServiceCallback serviceCallback);
        TSResult RemoveClient(String clientCookie);

        /// <summary>
        /// Only RequestData accepts TAS filters; RequestFeeds takes no request object, just the id
        /// and the cookie.
        /// </summary>
        TSResult RequestData(Int32 requestId, String clientCookie, TSDataRequest req, TSTasFilter[] filters);
        TSResult RequestViewList(Int32 requestId, String clientCookie, TSViewListRequest req);
        TSResult RequestAsset(Int32 requestId, String clientCookie, TSAssetRequest req);
        TSResult RequestAssetList(Int32 requestId, String clientCookie, TSAssetListRequest req);
        TSResult RequestFeeds(Int32 requestId, String clientCookie);
        /// <summary>
        /// Cancellation names the request id together with the client cookie that issued it.
        /// </summary>
        TSResult CancelRequest(Int32 requestId, String clientCookie);
    }

    public interface IRawTimeSeriesServiceCallback
    {
        void OnDataReceived(Int32 requestId, TSDataRecord[] records, TSDataReceptionType receptionType);
        /// <summary>
        /// Only OnViewListReceived, OnError and OnStatusChanged omit a reception type; every other
        /// callback passes one.
        /// </summary>
        void OnViewListReceived(Int32 requestId, TSViewListRecord[] records);
        void OnAssetTradingSessionReceived(Int32 requestId, TSAssetTradingSessionRecord[] records, TSDataReceptionType receptionType);
        void OnAssetHolidayReceived(Int32 requestId, TSAssetHolidayRecord[] records, TSDataReceptionType receptionType);
        void OnAssetQualifierReceived(Int32 requestId, TSAssetQualifierRecord[] records, TSDataReceptionType receptionType);
        void OnAssetEconDataReceived(Int32 requestId, TSAssetEconDataRecord[] records, TSDataReceptionType receptionType);
        void OnAssetConversionReceived(Int32 requestId, TSAssetConversionRecord[] records, TSDataReceptionType receptionType);
        /// <summary>
        /// Unlike the array-based callbacks above, these five deliver a single record per call.
        /// </summary>
        void OnAssetDataReceived(Int32 requestId, TSAssetDataRecord record, TSDataReceptionType receptionType);
        void OnAssetCurrencyReceived(Int32 requestId, TSAssetCurrencyRecord record, TSDataReceptionType receptionType);
        void OnAssetUnitReceived(Int32 requestId, TSAssetUnitRecord record, TSDataReceptionType receptionType);
        void OnAssetTimezoneReceived(Int32 requestId, TSAssetTimezoneRecord record, TSDataReceptionType receptionType);
        void OnAssetExchangeReceived(Int32 requestId, TSAssetExchangeRecord record, TSDataReceptionType receptionType);
        void OnFeedsReceived(Int32 requestId, TSFeedRecord[] records, TSDataReceptionType receptionType);
        void OnError(Int32 requestId, TSErrorType errorType, String errorMessage);
        void OnStatusChanged(Int32 requestId, TSRequestStatus status);
    }
}
