using System;
using System.Globalization;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess.Exceptions;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     Base of the data services (Realtime data, chains, time series): the client cookie, the subscription watchdog,
    ///     the service information and the common part of the initialisation.
    /// </summary>
    internal abstract class AbstractDataService : Common.IInternalService, IDisposable
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly IUdapService udapService;
        private Common.ServiceInformation serviceInformation = new Common.ServiceInformation(Common.ServiceState.None, string.Empty);

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="AbstractDataService" /> class.
        /// </summary>
        /// <param name="udapService">The UDAP service the data service is reached through.</param>
        /// <param name="watchdog">The subscription watchdog.</param>
        protected AbstractDataService(IUdapService udapService, ISubscriptionWatchdog watchdog)
        {
            Ensure.ArgumentNotNull(udapService, "udapService");
            Ensure.ArgumentNotNull(watchdog, "watchdog");

            this.udapService = udapService;
            SubscriptionWatchdog = watchdog;
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public event EventHandler<ServiceInformationChangedEventArgs> ServiceInformationChanged;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the client cookie given by <see cref="InitializeAsync" />.
        /// </summary>
        public string ClientCookie { get; private set; }

        /// <summary>
        ///     Gets the subscription watchdog.
        /// </summary>
        public ISubscriptionWatchdog SubscriptionWatchdog { get; }

        /// <summary>
        ///     Gets the service information (State None until the service is initialised); setting it raises
        ///     <see cref="ServiceInformationChanged" />.
        /// </summary>
        public Common.ServiceInformation ServiceInformation
        {
            get { return serviceInformation; }
            protected set
            {
                serviceInformation = value;
                ServiceInformationChanged?.Invoke(this, new ServiceInformationChangedEventArgs(value));
            }
        }

        /// <summary>
        ///     Gets the IPC data service this service stands for.
        /// </summary>
        protected abstract Eikon.Ipc.DataService DataService { get; }

        /// <summary>
        ///     Gets the name of the service, for messages and logs.
        /// </summary>
        protected abstract string Name { get; }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Keeps <paramref name="clientCookie" />, checks that the data service is up, then initialises the service.
        ///     On failure the service information turns Down with the error.
        /// </summary>
        /// <param name="clientCookie">The client cookie given by the UDAP registration.</param>
        public Task InitializeAsync(string clientCookie)
        {
            Ensure.ArgumentNotNullOrEmpty(clientCookie, "clientCookie");
            ClientCookie = clientCookie;

            var initialized = udapService.GetServiceState(clientCookie, DataService)
                .Then(t =>
                {
                    if (t.Result.State != Eikon.Ipc.DataServiceState.Up)
                    {
                        throw new DataServicesException(string.Format(CultureInfo.InvariantCulture, "{0} service is not available (state {1}).", Name, t.Result.State));
                    }

                    return InitializeSpecificService().Then(_ => default(AsyncVoid), DataAccessTaskScheduler.Instance);
                }, DataAccessTaskScheduler.Instance);

            initialized.Finally(
                ex =>
                {
                    Logger.Warn(CultureInfo.InvariantCulture, m => m("Initialization of the {0} service failed.", Name), ex);
                    ServiceInformation = new Common.ServiceInformation(string.Format(CultureInfo.InvariantCulture, "{0} service initialization failed: {1}", Name, ex.Message), ex);
                },
                DataAccessTaskScheduler.Instance);

            return initialized;
        }

        /// <summary>
        ///     Releases the service.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        ///     Initializes what is specific to the service; completes when the service is up.
        /// </summary>
        protected abstract Task InitializeSpecificService();

        /// <summary>
        ///     Releases the service.
        /// </summary>
        /// <param name="disposing">True when called from <see cref="Dispose()" />.</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
