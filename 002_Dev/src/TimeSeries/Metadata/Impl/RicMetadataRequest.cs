using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata.Impl
{
    /// <summary>
    /// Request of the metadata of one instrument (common data, trading sessions, holidays, economic data, conversion
    /// factors). The response callback is called once every requested type has been received.
    /// </summary>
    internal class RicMetadataRequest : RequestBase, IMetadataRequest
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly string feed;
        private readonly string ric;
        private readonly Action<IRicMetadataResponse> responseAction;
        private readonly IRicMetadataResponse responseObject = new RicMetadataResponse();
        private bool callbackRegistered;

        /// <summary>
        /// Types of metadata still awaited. Each type is removed when received; the response callback is called when
        /// none remains.
        /// </summary>
        private InstrumentMetadataTypes pendingMetadataTypes;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RicMetadataRequest"/> class.
        /// </summary>
        /// <param name="ric">The instrument.</param>
        /// <param name="feed">The feed, or null for the default feed.</param>
        /// <param name="types">The metadata types to request.</param>
        /// <param name="responseCallback">Called with the response once every type has been received.</param>
        /// <param name="errorCallback">Called when the request fails; may be null.</param>
        /// <param name="dataService">The time series service.</param>
        public RicMetadataRequest(string ric, string feed, InstrumentMetadataTypes types, Action<IRicMetadataResponse> responseCallback,
                                  Action<TimeSeriesError> errorCallback, IInternalTimeSeriesService dataService)
            : base(false, ToStatusAction(errorCallback), dataService, ric)
        {
            this.ric = ric;
            this.feed = feed;
            this.Types = types;
            this.pendingMetadataTypes = types;
            this.responseAction = responseCallback;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RicMetadataRequest"/> class for the default feed.
        /// </summary>
        public RicMetadataRequest(string ric, InstrumentMetadataTypes types, Action<IRicMetadataResponse> responseCallback,
                                  Action<TimeSeriesError> errorCallback, IInternalTimeSeriesService dataService)
            : this(ric, null, types, responseCallback, errorCallback, dataService)
        {
        }

        #endregion

        #region Properties

        /// <summary>Gets the requested metadata types.</summary>
        protected InstrumentMetadataTypes Types { get; private set; }

        #endregion

        #region IMetadataRequest Members

        /// <summary>
        /// Cancels the request: no callback is called afterwards.
        /// </summary>
        public IMetadataRequest Cancel()
        {
            CancelRequest().Finally(
                ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing Cancel request."), ex),
                DataAccessTaskScheduler.Instance);
            return this;
        }

        #endregion

        #region RequestBase Overrides

        /// <summary>
        /// Unregisters the local callbacks.
        /// </summary>
        protected override void OnCancel()
        {
            UnregisterCallbacks();
        }

        /// <summary>
        /// Registers the local callbacks and sends the asset request.
        /// </summary>
        protected override Task<TSResult> OnSend()
        {
            RegisterCallbacks();
            var request = new TSAssetRequest
            {
                RIC = ric,
                Feed = feed ?? string.Empty,
                AssetTypes = Types.ToTSAssetType()
            };

            return DataService.Proxy.RequestAsset(RequestId, DataService.ClientCookie, request);
        }

        #endregion

        #region Private Methods

        private void Fill(InstrumentMetadataTypes type, Action<IRicMetadataResponse> fill)
        {
            fill(responseObject);
            pendingMetadataTypes &= ~type;
            if (pendingMetadataTypes == InstrumentMetadataTypes.None)
            {
                responseAction(responseObject);
            }
        }

        private void RegisterCallbacks()
        {
            if (callbackRegistered)
            {
                return;
            }

            var callbacks = DataService.ServiceCallbackManager;
            if (Types.HasFlag(InstrumentMetadataTypes.Common))
            {
                callbacks.RegisterResponseCallback<CommonMetadata>(RequestId, r => Fill(InstrumentMetadataTypes.Common, o => o.CommonMetadata = r.Data));
            }

            if (Types.HasFlag(InstrumentMetadataTypes.TradingSession))
            {
                callbacks.RegisterResponseCallback<TradingSession>(RequestId, r => Fill(InstrumentMetadataTypes.TradingSession, o => o.TradingSessions = r.Data));
            }

            if (Types.HasFlag(InstrumentMetadataTypes.Holiday))
            {
                callbacks.RegisterResponseCallback<Holiday>(RequestId, r => Fill(InstrumentMetadataTypes.Holiday, o => o.Holidays = r.Data));
            }

            if (Types.HasFlag(InstrumentMetadataTypes.Economic))
            {
                callbacks.RegisterResponseCallback<EconomicData>(RequestId, r => Fill(InstrumentMetadataTypes.Economic, o => o.EconomicData = r.Data));
            }

            if (Types.HasFlag(InstrumentMetadataTypes.ConversionFactor))
            {
                callbacks.RegisterResponseCallback<ConversionFactor>(RequestId, r => Fill(InstrumentMetadataTypes.ConversionFactor, o => o.ConversionFactors = r.Data));
            }

            callbackRegistered = true;
        }

        private void UnregisterCallbacks()
        {
            if (!callbackRegistered)
            {
                return;
            }

            DataService.ServiceCallbackManager.UnregisterAllResponseCallbacks(RequestId);
            callbackRegistered = false;
        }

        #endregion
    }

    /// <summary>
    /// Request of one metadata type of one instrument; the callback receives the records of that type.
    /// </summary>
    /// <typeparam name="TRecord">The metadata type: CommonMetadata, TradingSession, Holiday, EconomicData or ConversionFactor.</typeparam>
    internal class RicMetadataRequest<TRecord> : RicMetadataRequest
    {
        private static readonly InstrumentMetadataTypes MetadataType = GetMetadataType();

        /// <summary>
        /// Initializes a new instance of the <see cref="RicMetadataRequest{TRecord}"/> class for the default feed.
        /// </summary>
        public RicMetadataRequest(string ric, Action<IEnumerable<TRecord>> recordsCallback, Action<TimeSeriesError> errorCallback,
                                  IInternalTimeSeriesService dataService)
            : this(ric, null, recordsCallback, errorCallback, dataService)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RicMetadataRequest{TRecord}"/> class.
        /// </summary>
        public RicMetadataRequest(string ric, string feed, Action<IEnumerable<TRecord>> recordsCallback, Action<TimeSeriesError> errorCallback,
                                  IInternalTimeSeriesService dataService)
            : base(ric, feed, MetadataType, r => recordsCallback(GetRecords(r)), errorCallback, dataService)
        {
        }

        private static InstrumentMetadataTypes GetMetadataType()
        {
            var type = typeof(TRecord);
            if (type == typeof(CommonMetadata))
            {
                return InstrumentMetadataTypes.Common;
            }

            if (type == typeof(TradingSession))
            {
                return InstrumentMetadataTypes.TradingSession;
            }

            if (type == typeof(Holiday))
            {
                return InstrumentMetadataTypes.Holiday;
            }

            if (type == typeof(EconomicData))
            {
                return InstrumentMetadataTypes.Economic;
            }

            if (type == typeof(ConversionFactor))
            {
                return InstrumentMetadataTypes.ConversionFactor;
            }

            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "No instrument metadata of type {0}.", type));
        }

        private static IEnumerable<TRecord> GetRecords(IRicMetadataResponse response)
        {
            switch (MetadataType)
            {
                case InstrumentMetadataTypes.Common:
                    return (IEnumerable<TRecord>)response.CommonMetadata;
                case InstrumentMetadataTypes.TradingSession:
                    return (IEnumerable<TRecord>)response.TradingSessions;
                case InstrumentMetadataTypes.Holiday:
                    return (IEnumerable<TRecord>)response.Holidays;
                case InstrumentMetadataTypes.Economic:
                    return (IEnumerable<TRecord>)response.EconomicData;
                default:
                    return (IEnumerable<TRecord>)response.ConversionFactors;
            }
        }
    }
}
