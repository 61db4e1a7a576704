/*
 * Callback contract for time-series results, where each call carries an int requestId. Array calls
 * deliver data, view lists, feeds and asset sub-lists. Single-record calls deliver one asset's
 * data, currency, unit, timezone or exchange. Every call except view lists, errors and status
 * changes also carries a TSDataReceptionType value.
 */
namespace CyvaVio.Eikon.Ipc
{
    public interface IRawTimeSeriesServiceCallback
    {
        /// <summary>
        /// receptionType holds bit values. For example, LoadLastChunk is Load (1) | LastChunk (16)
        /// = 17.
        /// </summary>
        void OnDataReceived(int requestId, TSDataRecord[] records, TSDataReceptionType receptionType);
        void OnViewListReceived(int requestId, TSViewListRecord[] records);
        void OnAssetTradingSessionReceived(int requestId, TSAssetTradingSessionRecord[] records, TSDataReceptionType receptionType);
        void OnAssetHolidayReceived(int requestId, TSAssetHolidayRecord[] records, TSDataReceptionType receptionType);
        void OnAssetQualifierReceived(int requestId, TSAssetQualifierRecord[] records, TSDataReceptionType receptionType);
        void OnAssetEconDataReceived(int requestId, TSAssetEconDataRecord[] records, TSDataReceptionType receptionType);
        void OnAssetConversionReceived(int requestId, TSAssetConversionRecord[] records, TSDataReceptionType receptionType);
        void OnAssetDataReceived(int requestId, TSAssetDataRecord record, TSDataReceptionType receptionType);
        void OnAssetCurrencyReceived(int requestId, TSAssetCurrencyRecord record, TSDataReceptionType receptionType);
        void OnAssetUnitReceived(int requestId, TSAssetUnitRecord record, TSDataReceptionType receptionType);
        void OnAssetTimezoneReceived(int requestId, TSAssetTimezoneRecord record, TSDataReceptionType receptionType);
        void OnAssetExchangeReceived(int requestId, TSAssetExchangeRecord record, TSDataReceptionType receptionType);
        void OnFeedsReceived(int requestId, TSFeedRecord[] records, TSDataReceptionType receptionType);
        void OnError(int requestId, TSErrorType errorType, string errorMessage);
        /// <summary>
        /// Status changes and errors carry no records, only the requestId and a status or error
        /// value.
        /// </summary>
        void OnStatusChanged(int requestId, TSRequestStatus status);
    }
}
