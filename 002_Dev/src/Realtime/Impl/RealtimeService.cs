/*
 * Presents the Realtime data service and the chain service as one service: each data call is
 * forwarded to the data service, each chain call to the chain service, and the data-from-chain
 * setup is built over both of them. The constructor attaches one handler to the
 * ServiceInformationChanged event of each inner service, and Dispose detaches both handlers before
 * disposing the services. Any change reported by either inner service is raised again with this
 * object as sender and a freshly combined ServiceInformation. InitializeAsync starts both
 * initializations together and completes when both have completed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    /// <summary>
    ///     The Realtime services as one: delegates to the Realtime data service and the chain service.
    /// </summary>
    internal class RealtimeService : Common.IInternalService, IRealtimeService, IDisposable
    {
        #region Fields

        /// <summary>
        /// Supplies Feeds, the field requests and subscriptions, the feed-state callback, and the
        /// first part of the combined service information.
        /// </summary>
        private readonly IRealtimeDataService realtimeDataService;
        /// <summary>
        /// Supplies the chain requests and subscriptions, and the second part of the combined
        /// service information.
        /// </summary>
        private readonly IChainService chainService;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="RealtimeService" /> class.
        /// </summary>
        public RealtimeService(IRealtimeDataService realtimeDataService, IChainService chainService)
            : this(realtimeDataService, chainService, false)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="RealtimeService" /> class over deferred services or not.
        /// </summary>
        protected RealtimeService(IRealtimeDataService realtimeDataService, IChainService chainService, bool deferred)
        {
            // Both checks run before the event subscriptions below dereference the services.
            Ensure.ArgumentNotNull(realtimeDataService, "realtimeDataService");
            Ensure.ArgumentNotNull(chainService, "chainService");

            this.realtimeDataService = realtimeDataService;
            this.chainService = chainService;

            // The same handler serves both services, so a change from either one leads to a single
            // recomputation of the combined information.
            this.realtimeDataService.ServiceInformationChanged += OnInnerServiceInformationChanged;
            this.chainService.ServiceInformationChanged += OnInnerServiceInformationChanged;
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public event EventHandler<ServiceInformationChangedEventArgs> ServiceInformationChanged;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the combined information: that of the data service unless it is up, else that of the chain service.
        /// </summary>
        public Common.ServiceInformation ServiceInformation
        {
            get
            {
                var data = realtimeDataService.ServiceInformation;
                // The combined state is Up only when both services are Up. If the data service is
                // Down, its own information is returned whatever the chain service reports. If the
                // data service is Up and the chain service is Down, the chain service's
                // information is returned, so the result reads Down.
                return data.State != Common.ServiceState.Up ? data : chainService.ServiceInformation;
            }
        }

        /// <inheritdoc />
        public IEnumerable<FeedInformation> Feeds
        {
            // Feeds come only from the data service; the chain service adds none.
            get { return realtimeDataService.Feeds; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Initializes both services.
        /// </summary>
        public Task InitializeAsync(string clientCookie)
        {
            // Both initializations are started before either is awaited. The returned task faults
            // if either of them faults, and it holds the exceptions of both. The casts throw
            // InvalidCastException if an inner service does not implement IInternalService.
            return Task.WhenAll(
                ((Common.IInternalService)realtimeDataService).InitializeAsync(clientCookie),
                ((Common.IInternalService)chainService).InitializeAsync(clientCookie));
        }

        /// <inheritdoc />
        public IRealtimeDataService OnFeedStateChanged(Action<FeedInformation> feedStateChanged)
        {
            // The callback is registered on the data service only.
            realtimeDataService.OnFeedStateChanged(feedStateChanged);
            // Returns this facade rather than the inner service, so a fluent chain of calls goes
            // on against the combined service.
            return this;
        }

        /// <inheritdoc />
        public IRealtimeDataSubscriptionSetup SetupDataSubscription(string ric, params string[] additionalRics)
        {
            // Each Setup, Request and Subscribe overload passes its arguments on unchanged and
            // returns the inner service's result.
            return realtimeDataService.SetupDataSubscription(ric, additionalRics);
        }

        /// <inheritdoc />
        public IRealtimeDataSubscriptionSetup SetupDataSubscription(IEnumerable<string> rics)
        {
            return realtimeDataService.SetupDataSubscription(rics);
        }

        /// <inheritdoc />
        public IRealtimeDataSubscriptionSetup SetupDataSubscription(string ric)
        {
            return realtimeDataService.SetupDataSubscription(ric);
        }

        /// <inheritdoc />
        public IRealtimeDataSubscriptionSetup SetupDataSubscription()
        {
            return realtimeDataService.SetupDataSubscription();
        }

        /// <inheritdoc />
        public IRealtimeDataRequestSetup SetupDataRequest(string ric, params string[] additionalRics)
        {
            return realtimeDataService.SetupDataRequest(ric, additionalRics);
        }

        /// <inheritdoc />
        public IRealtimeDataRequestSetup SetupDataRequest(IEnumerable<string> rics)
        {
            return realtimeDataService.SetupDataRequest(rics);
        }

        /// <inheritdoc />
        public IRealtimeDataRequestSetup SetupDataRequest(string ric)
        {
            return realtimeDataService.SetupDataRequest(ric);
        }

        /// <inheritdoc />
        public IRealtimeDataRequestSetup SetupDataRequest()
        {
            return realtimeDataService.SetupDataRequest();
        }

        /// <inheritdoc />
        public IRealtimeSingleDataRequest Request(string ric, string field, Action<SingleFieldValue> onDataReceived, Action<SingleDataRequestError> onError = null)
        {
            return realtimeDataService.Request(ric, field, onDataReceived, onError);
        }

        /// <inheritdoc />
        public IRealtimeSingleDataRequest Request(string ric, string field, string feed, Action<SingleFieldValue> onDataReceived, Action<SingleDataRequestError> onError = null)
        {
            return realtimeDataService.Request(ric, field, feed, onDataReceived, onError);
        }

        /// <inheritdoc />
        public IRealtimeSingleDataSubscription Subscribe(string ric, string field, Action<SingleFieldValue> onDataUpdated, Action<SingleDataSubscriptionError> onError = null)
        {
            return realtimeDataService.Subscribe(ric, field, onDataUpdated, onError);
        }

        /// <inheritdoc />
        public IRealtimeSingleDataSubscription Subscribe(string ric, string field, string feed, Action<SingleFieldValue> onDataUpdated, Action<SingleDataSubscriptionError> onError = null)
        {
            return realtimeDataService.Subscribe(ric, field, feed, onDataUpdated, onError);
        }

        /// <inheritdoc />
        public IChainSubscriptionSetup SetupChainSubscription(string ric)
        {
            // Chain calls go to the chain service alone; the data service plays no part in them.
            return chainService.SetupChainSubscription(ric);
        }

        /// <inheritdoc />
        public IChainSubscriptionSetup SetupChainSubscription()
        {
            return chainService.SetupChainSubscription();
        }

        /// <inheritdoc />
        public IChainRequest GetChain(string ric, Action<ReadOnlyCollection<string>> constituentsCallback, Action<ChainError> errorCallback = null)
        {
            return chainService.GetChain(ric, constituentsCallback, errorCallback);
        }

        /// <inheritdoc />
        public IChainRequest GetChain(string ric, string feed, Action<ReadOnlyCollection<string>> constituentsCallback, Action<ChainError> errorCallback = null)
        {
            return chainService.GetChain(ric, feed, constituentsCallback, errorCallback);
        }

        /// <inheritdoc />
        public IChainRequest GetChain(string ric, string feed, bool includeHeader, Action<ReadOnlyCollection<string>> constituentsCallback, Action<ChainError> errorCallback = null)
        {
            return chainService.GetChain(ric, feed, includeHeader, constituentsCallback, errorCallback);
        }

        /// <inheritdoc />
        public IChainRequest GetChain(string ric, bool includeHeader, Action<ReadOnlyCollection<string>> constituentsCallback, Action<ChainError> errorCallback = null)
        {
            return chainService.GetChain(ric, includeHeader, constituentsCallback, errorCallback);
        }

        /// <inheritdoc />
        public IRealtimeDataFromChainSubscriptionSetup SetupDataFromChainSubscription()
        {
            // Each call builds a new setup object that is handed both inner services.
            return new DataFromChainSubscriptionSetup(chainService, realtimeDataService);
        }

        /// <inheritdoc />
        public IRealtimeDataFromChainSubscriptionSetup SetupDataFromChainSubscription(string chainRic)
        {
            // Same as the parameterless overload followed by WithChainRic on the setup it returns.
            return SetupDataFromChainSubscription().WithChainRic(chainRic);
        }

        /// <summary>
        ///     Releases both services.
        /// </summary>
        public void Dispose()
        {
            // The handlers are detached first, so any change the inner services raise while they
            // are being disposed is no longer forwarded. Disposal is skipped for an inner service
            // that does not implement IDisposable.
            realtimeDataService.ServiceInformationChanged -= OnInnerServiceInformationChanged;
            chainService.ServiceInformationChanged -= OnInnerServiceInformationChanged;
            (realtimeDataService as IDisposable)?.Dispose();
            (chainService as IDisposable)?.Dispose();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The sender and the event arguments are ignored, because the combined information is
        /// recomputed from both services. For example, a chain-service change while the data
        /// service is Down still raises an event, but it carries the data service's unchanged
        /// information.
        /// </summary>
        private void OnInnerServiceInformationChanged(object sender, ServiceInformationChangedEventArgs e)
        {
            // Nothing is raised when no handler is attached.
            ServiceInformationChanged?.Invoke(this, new ServiceInformationChangedEventArgs(ServiceInformation));
        }

        #endregion
    }
}
