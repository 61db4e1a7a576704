using System;
using System.Globalization;
using Common.Logging;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata.Impl
{
    internal class FeedMetadataRequest : RequestBase, IMetadataRequest, IDisposable
    {
        private readonly string feed;
        private readonly Action<IFeedMetadataResponse> responseAction;
        private readonly IFeedMetadataResponse responseObject;
        private bool callbackRegistered;

        /// <summary>
        ///     Types of metadata to process.  After processing types are removed until empty which is when we will send the
        ///     response callback
        /// </summary>
        private FeedMetadataTypes fifoMetadataTypes;

        #region IMetadataRequest Members

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        public IInternalTimeSeriesService DataService { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="FeedMetadataRequest" /> class.
        /// </summary>
        /// <param name="feed">The feed, or null for the default feed.</param>
        /// <param name="types">The metadata types to request.</param>
        /// <param name="responseCallback">Called with the response once every type has been received.</param>
        /// <param name="errorCallback">Called when the request fails; may be null.</param>
        /// <param name="dataService">The time series service.</param>
        public FeedMetadataRequest(string feed, FeedMetadataTypes types, Action<IFeedMetadataResponse> responseCallback,
            Action<TimeSeriesError> errorCallback, IInternalTimeSeriesService dataService)
            : base(false, ToStatusAction(errorCallback), dataService, null)
        {
            this.feed = feed;
            Types = types;
            fifoMetadataTypes = types;
            responseAction = responseCallback;
            responseObject = new FeedMetadataResponse();
            DataService = dataService;
        }

        protected FeedMetadataTypes Types { get; private set; }

        public string Feed
        {
            get { return feed; }
        }

        /// <summary>
        ///     @more Common request method that will Cancel the async timeseries request.
        /// </summary>
        /// <returns></returns>
        public IMetadataRequest Cancel()
        {
            CancelRequest().Finally(ex =>
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing Cancel request."), ex);
            }, DataAccessTaskScheduler.Instance, null);
            return this;
        }

        #endregion

        /// <summary>
        ///     Common cancel method for the local callback and timeseries source.  Only unregister the local callback and let
        ///     the source cancel itself if it has already been sent.
        /// </summary>
        protected override void OnCancel()
        {
            UnregisterCallbacks();
        }

        /// <summary>
        ///     @more Common send method for sending the asynchronous timeseries request which will route it to the correct
        ///     source.
        /// </summary>
        /// <returns></returns>
        protected override Task<TSResult> OnSend()
        {
            RegisterCallbacks();
            var request = new TSAssetListRequest
            {
                Feed = Feed ?? "",
                Type = Types.ToTSAssetListRequestType(),
            };

            return DataService.Proxy.RequestAssetList(RequestId, base.DataService.ClientCookie, request);
        }

        /// <summary>
        ///     @more Only send the metadata response after all requested types have been fulfilled
        /// </summary>
        private void TrySendResponse()
        {
            if (fifoMetadataTypes == FeedMetadataTypes.None)
            {
                responseAction(responseObject);
            }
        }

        /// <summary>
        ///     @more Method for filling the units response and removing it from the stack of types.  If the stack is empty after
        ///     then send the callback.
        /// </summary>
        private void FillUnitsResponse(DataResponse<System.Collections.Generic.IEnumerable<Unit>> response)
        {
            responseObject.Units = response.Data;
            fifoMetadataTypes ^= FeedMetadataTypes.Unit;
            TrySendResponse();
        }

        /// <summary>
        ///     @more Method for filling the timezones response and removing it from the stack of types.  If the stack is empty
        ///     after then send the callback.
        /// </summary>
        private void FillTimezonesResponse(DataResponse<System.Collections.Generic.IEnumerable<Timezone>> response)
        {
            responseObject.Timezones = response.Data;
            fifoMetadataTypes ^= FeedMetadataTypes.Timezone;
            TrySendResponse();
        }

        /// <summary>
        ///     @more Method for filling the exchanges response and removing it from the stack of types.  If the stack is empty
        ///     after then send the callback.
        /// </summary>
        private void FillExchangesResponse(DataResponse<System.Collections.Generic.IEnumerable<Exchange>> response)
        {
            responseObject.Exchanges = response.Data;
            fifoMetadataTypes ^= FeedMetadataTypes.Exchange;
            TrySendResponse();
        }

        /// <summary>
        ///     @more Method for filling the currencies response and removing it from the stack of types.  If the stack is empty
        ///     after then send the callback.
        /// </summary>
        private void FillCurrenciesResponse(DataResponse<System.Collections.Generic.IEnumerable<Currency>> response)
        {
            responseObject.Currencies = response.Data;
            fifoMetadataTypes ^= FeedMetadataTypes.Currency;
            TrySendResponse();
        }

        /// <summary>
        ///     @more Register all local callbacks in the timeseries callback manager for this asset list request.
        /// </summary>
        private void RegisterCallbacks()
        {
            if (callbackRegistered)
            {
                return;
            }

            if (Types.HasFlag(FeedMetadataTypes.Currency))
            {
                base.DataService.ServiceCallbackManager.RegisterResponseCallback<Currency>(RequestId, FillCurrenciesResponse);
            }

            if (Types.HasFlag(FeedMetadataTypes.Exchange))
            {
                base.DataService.ServiceCallbackManager.RegisterResponseCallback<Exchange>(RequestId, FillExchangesResponse);
            }

            if (Types.HasFlag(FeedMetadataTypes.Timezone))
            {
                base.DataService.ServiceCallbackManager.RegisterResponseCallback<Timezone>(RequestId, FillTimezonesResponse);
            }

            if (Types.HasFlag(FeedMetadataTypes.Unit))
            {
                base.DataService.ServiceCallbackManager.RegisterResponseCallback<Unit>(RequestId, FillUnitsResponse);
            }

            callbackRegistered = true;
        }

        /// <summary>
        ///     @more Unregister all local callbacks in the timeseries callback manager for this asset list request.
        /// </summary>
        private void UnregisterCallbacks()
        {
            if (!callbackRegistered)
            {
                return;
            }

            base.DataService.ServiceCallbackManager.UnregisterAllResponseCallbacks(RequestId);
            callbackRegistered = false;
        }
    }

    internal class FeedMetadataRequest<TRecord> : FeedMetadataRequest
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        private static readonly FeedMetadataTypes MetadataType = GetFeedMetadataType();

        /// <summary>
        ///     Initializes a new instance of the <see cref="FeedMetadataRequest{TRecord}" /> class.
        /// </summary>
        public FeedMetadataRequest(string feed, Action<System.Collections.Generic.IEnumerable<TRecord>> recordsCallback,
            Action<TimeSeriesError> errorCallback, IInternalTimeSeriesService dataService)
            : base(feed, MetadataType, r => OnSingleMetadataRequestReceived(r, recordsCallback), errorCallback, dataService)
        {
        }

        private static FeedMetadataTypes GetFeedMetadataType()
        {
            var type = typeof(TRecord);
            var result = FeedMetadataTypes.None;

            if (type == typeof(Currency))
            {
                result = FeedMetadataTypes.Currency;
            }
            else if (type == typeof(Exchange))
            {
                result = FeedMetadataTypes.Exchange;
            }
            else if (type == typeof(Timezone))
            {
                result = FeedMetadataTypes.Timezone;
            }
            else if (type == typeof(Unit))
            {
                result = FeedMetadataTypes.Unit;
            }

            return result;
        }

        private static void OnSingleMetadataRequestReceived(IFeedMetadataResponse requestResponse, Action<System.Collections.Generic.IEnumerable<TRecord>> recordsAction)
        {
            if (requestResponse == null)
            {
                return;
            }

            if (MetadataType.HasFlag(FeedMetadataTypes.Currency))
            {
                recordsAction((System.Collections.Generic.IEnumerable<TRecord>)requestResponse.Currencies);
            }
            else if (MetadataType.HasFlag(FeedMetadataTypes.Exchange))
            {
                recordsAction((System.Collections.Generic.IEnumerable<TRecord>)requestResponse.Exchanges);
            }
            else if (MetadataType.HasFlag(FeedMetadataTypes.Timezone))
            {
                recordsAction((System.Collections.Generic.IEnumerable<TRecord>)requestResponse.Timezones);
            }
            else if (MetadataType.HasFlag(FeedMetadataTypes.Unit))
            {
                recordsAction((System.Collections.Generic.IEnumerable<TRecord>)requestResponse.Units);
            }
            else
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("OnSingleMetadataRequestReceived(...) Invalid metadata type: {0}", MetadataType));
            }            
        }
    }
}
