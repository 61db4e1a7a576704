using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.Exceptions;
using CyvaVio.Desktop.SDK.DataAccess.Properties;
using CyvaVio.Desktop.SDK.DataAccess.Realtime;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     The data services access point: registers the application with the desktop (UDAP), initialises the Realtime,
    ///     TimeSeries and ReferenceData services with the client cookie, and tells the data services state.
    /// </summary>
    internal sealed class InternalDataServices : IInternalDataServices
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly IUdapService udapService;
        private readonly Tools.IEikonEnvironment eikonEnvironment;
        private readonly IInternalService realtime;
        private readonly IInternalTimeSeriesService timeSeries;
        private readonly IInternalService referenceData;

        private volatile string clientCookie;
        private volatile bool isInitialized;
        private DataServicesState state;
        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="InternalDataServices" /> class.
        /// </summary>
        /// <param name="udapService">The UDAP service the application registers with.</param>
        /// <param name="eikonEnvironment">The Eikon environment.</param>
        /// <param name="realtime">The Realtime service (an <see cref="IRealtimeService" />).</param>
        /// <param name="timeSeries">The TimeSeries service.</param>
        /// <param name="referenceData">The ReferenceData service (an <see cref="IReferenceDataService" />).</param>
        public InternalDataServices(IUdapService udapService, Tools.IEikonEnvironment eikonEnvironment, IInternalService realtime, IInternalTimeSeriesService timeSeries, IInternalService referenceData)
        {
            Ensure.ArgumentNotNull(udapService, "udapService");
            Ensure.ArgumentNotNull(eikonEnvironment, "eikonEnvironment");
            Ensure.ArgumentNotNull(realtime, "realtime");
            Ensure.ArgumentNotNull(timeSeries, "timeSeries");
            Ensure.ArgumentNotNull(referenceData, "referenceData");

            this.udapService = udapService;
            this.eikonEnvironment = eikonEnvironment;
            this.realtime = realtime;
            this.timeSeries = timeSeries;
            this.referenceData = referenceData;

            this.udapService.DataServicesStateChanged += OnUdapDataServicesStateChanged;
        }

        #endregion

        #region Events

        /// <summary>
        ///     Raised when <see cref="State" /> changes: at the end of the initialisation, and on every state the desktop
        ///     tells afterwards.
        /// </summary>
        public event EventHandler<DataServicesStateChangedEventArgs> StateChanged;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets whether the application is registered and the services are initialised.
        /// </summary>
        public bool IsInitialized
        {
            get { return isInitialized; }
        }

        /// <summary>
        ///     Gets the Realtime service.
        /// </summary>
        public IRealtimeService Realtime
        {
            get { return (IRealtimeService)realtime; }
        }

        /// <summary>
        ///     Gets the TimeSeries service.
        /// </summary>
        public ITimeSeriesDataService TimeSeries
        {
            get { return timeSeries; }
        }

        /// <summary>
        ///     Gets the ReferenceData service.
        /// </summary>
        public IReferenceDataService ReferenceData
        {
            get { return (IReferenceDataService)referenceData; }
        }

        /// <summary>
        ///     Gets the data services state.
        /// </summary>
        public DataServicesState State
        {
            get { return state; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Starts the initialisation and returns at once; <see cref="StateChanged" /> tells how it ends.
        /// </summary>
        /// <param name="applicationCode">The application code.</param>
        public void Initialize(string applicationCode)
        {
            Ensure.ArgumentNotNull(applicationCode, "applicationCode", Resources.LogApplicationCodeMustNotBeNull);

            InitializeAsync(applicationCode, null).Finally(
                ex => Logger.Error(CultureInfo.InvariantCulture, m => m(Resources.LogFailedToInitializeDataServicesFormat, ex.Message), ex),
                DataAccessTaskScheduler.Instance);
        }

        /// <summary>
        ///     Connects to the desktop, registers the application (AddClient), then initialises the services with the
        ///     client cookie. A service that fails to initialise is only marked down in its own service information.
        ///     On failure the state turns Error.
        /// </summary>
        /// <param name="applicationCode">The application code.</param>
        /// <param name="connectionCallback">The progress callback; may be null.</param>
        public Task InitializeAsync(string applicationCode, Action<IConnectionInformation> connectionCallback)
        {
            Ensure.ArgumentNotNull(applicationCode, "applicationCode", Resources.LogApplicationCodeMustNotBeNull);
            Ensure.ObjectNotDisposed(this, disposed);

            var clientVersion = typeof(InternalDataServices).Assembly.GetName().Version.ToString();
            Logger.Debug(CultureInfo.InvariantCulture, m => m("InitializeAsync [applicationCode: {0}, Eikon running: {1}]", applicationCode, eikonEnvironment.IsEikonRunning()));

            var initialized = udapService.Initialize(connectionCallback)
                .Then(t => udapService.AddClient(applicationCode, clientVersion), DataAccessTaskScheduler.Instance)
                .Then(t => Register(applicationCode, t.Result), DataAccessTaskScheduler.Instance)
                .Then(t =>
                {
                    isInitialized = true;
                    Logger.Debug(CultureInfo.InvariantCulture, m => m(Resources.LogDataServicesInitializationCompletedFormat, Thread.CurrentThread.ManagedThreadId));
                    SetState(state);
                }, DataAccessTaskScheduler.Instance);

            initialized.Finally(ex => SetState(DataServicesState.Error), DataAccessTaskScheduler.Instance);
            return initialized;
        }

        /// <summary>
        ///     Unregisters the application from the desktop (RemoveClient) and releases the services.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            Logger.Info(Resources.LogReleaseDataServices);
            udapService.DataServicesStateChanged -= OnUdapDataServicesStateChanged;

            var cookie = clientCookie;
            if (!string.IsNullOrEmpty(cookie))
            {
                udapService.RemoveClient(cookie).Finally(
                    ex => Logger.Warn(CultureInfo.InvariantCulture, m => m(Resources.LogFailedToInitializeDataServicesFormat, ex.Message), ex),
                    DataAccessTaskScheduler.Instance);
            }

            foreach (var service in new object[] { realtime, timeSeries, referenceData })
            {
                (service as IDisposable)?.Dispose();
            }

            isInitialized = false;
        }

        #endregion

        #region Private Methods

        private Task<AsyncVoid> Register(string applicationCode, Eikon.Ipc.AddClientResult result)
        {
            if (result == null || result.State == Eikon.Ipc.UdapServiceState.Error || string.IsNullOrEmpty(result.Cookie))
            {
                var reason = result != null ? result.ErrorMessage : string.Empty;
                Logger.Error(CultureInfo.InvariantCulture, m => m(Resources.LogFailedToRegisterApplicationFormat, reason));
                throw new DataServicesException(string.Format(CultureInfo.InvariantCulture, "{0} {1}", Resources.MessageDataServicesRegistrationFailed, reason).Trim());
            }

            Logger.Info(CultureInfo.InvariantCulture, m => m(Resources.LogApplicationRegistrationSuccessFormat, applicationCode, result.Cookie));
            clientCookie = result.Cookie;
            state = result.State.Convert();

            // Each service tells its own failure in its service information; the registration stands.
            return Task.WhenAll(realtime.InitializeAsync(clientCookie), timeSeries.InitializeAsync(clientCookie), referenceData.InitializeAsync(clientCookie))
                .ContinueWith(
                    t =>
                    {
                        if (t.IsFaulted)
                        {
                            Logger.Warn(CultureInfo.InvariantCulture, m => m(Resources.LogFailedToInitializeDataServicesFormat, t.Exception.InnerException.Message), t.Exception);
                        }

                        return default(AsyncVoid);
                    },
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    DataAccessTaskScheduler.Instance);
        }

        private void OnUdapDataServicesStateChanged(object sender, DataServicesStateChangedEventArgs e)
        {
            // Before the end of the initialisation the state is only kept: the initialisation tells it when done.
            state = e.State;
            if (isInitialized)
            {
                SetState(e.State);
            }
        }

        private void SetState(DataServicesState newState)
        {
            state = newState;
            StateChanged?.Invoke(this, new DataServicesStateChangedEventArgs(newState));
        }

        #endregion
    }
}
