using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess.Exceptions;
using CyvaVio.Desktop.SDK.DataAccess.Properties;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     The connection to the UDAP server: reports its progress and waits until the server answers IsAlive.
    /// </summary>
    internal sealed class Connection : IConnection
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly Tools.IEikonEnvironment environment;
        private readonly Lazy<Eikon.Ipc.IRawUdapService> rawUdapService;

        private volatile bool isUdapRunning;
        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="Connection" /> class.
        /// </summary>
        /// <param name="environment">The Eikon environment.</param>
        /// <param name="rawUdapService">The UDAP proxy.</param>
        public Connection(Tools.IEikonEnvironment environment, Lazy<Eikon.Ipc.IRawUdapService> rawUdapService)
        {
            Ensure.ArgumentNotNull(environment, "environment");
            Ensure.ArgumentNotNull(rawUdapService, "rawUdapService");

            this.environment = environment;
            this.rawUdapService = rawUdapService;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets whether the UDAP server has answered IsAlive.
        /// </summary>
        public bool IsUdapRunning
        {
            get { return isUdapRunning; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Reports StartingInitialization, LaunchingEikon (when Eikon is not running) and RequestingConnection, then polls
        ///     the server's IsAlive up to <see cref="Settings.UdaIsAliveRetryCount" /> times; reports Connected, or Error and
        ///     faults with <see cref="DataServicesException" />. Progress is reported on the <see cref="DataAccessTaskScheduler" />.
        /// </summary>
        /// <param name="connectionCallback">The progress callback; may be null.</param>
        public Task Initialize(Action<IConnectionInformation> connectionCallback)
        {
            Ensure.ObjectNotDisposed(this, disposed);

            var tcs = new TaskCompletionSource<AsyncVoid>();
            Task.Factory.StartNew(
                () =>
                {
                    Report(connectionCallback, ConnectionState.StartingInitialization, "Starting initialization.");
                    if (!environment.IsEikonRunning())
                    {
                        Report(connectionCallback, ConnectionState.LaunchingEikon, "Eikon is not running; waiting for the data services.");
                    }

                    Report(connectionCallback, ConnectionState.RequestingConnection, "Requesting connection.");
                    Poll(connectionCallback, tcs, 1);
                },
                CancellationToken.None,
                TaskCreationOptions.None,
                DataAccessTaskScheduler.Instance);

            return tcs.Task;
        }

        /// <summary>
        ///     Releases the connection.
        /// </summary>
        public void Dispose()
        {
            isUdapRunning = false;
            disposed = true;
        }

        #endregion

        #region Private Methods

        private void Poll(Action<IConnectionInformation> connectionCallback, TaskCompletionSource<AsyncVoid> tcs, int attempt)
        {
            var started = DateTime.UtcNow;
            Task<bool> isAlive;
            try
            {
                isAlive = rawUdapService.Value.IsAlive(Settings.UdaIsAliveTimeout);
            }
            catch (Exception ex)
            {
                isAlive = Task.FromException<bool>(ex);
            }

            isAlive.ContinueWith(
                t =>
                {
                    if (t.Status == TaskStatus.RanToCompletion && t.Result)
                    {
                        isUdapRunning = true;
                        Report(connectionCallback, ConnectionState.Connected, "Connected.");
                        tcs.TrySetResult(default(AsyncVoid));
                    }
                    else if (disposed || attempt >= Settings.UdaIsAliveRetryCount)
                    {
                        var cause = t.Exception?.InnerException;
                        Logger.Warn(CultureInfo.InvariantCulture, m => m("UDAP server did not answer IsAlive after {0} attempts.", attempt), cause);
                        Report(connectionCallback, ConnectionState.Error, Resources.LogUdaBusIsNotReachable);
                        tcs.TrySetException(new DataServicesException(Resources.LogUdaBusIsNotReachable, cause));
                    }
                    else
                    {
                        // UdaIsAliveTimeout is the least time between two checks: a check that timed out has waited it already.
                        var wait = Settings.UdaIsAliveTimeout - (DateTime.UtcNow - started);
                        Task.Delay(wait > TimeSpan.Zero ? wait : TimeSpan.Zero).ContinueWith(
                            _ => Poll(connectionCallback, tcs, attempt + 1),
                            CancellationToken.None,
                            TaskContinuationOptions.None,
                            DataAccessTaskScheduler.Instance);
                    }
                },
                CancellationToken.None,
                TaskContinuationOptions.None,
                DataAccessTaskScheduler.Instance);
        }

        private static void Report(Action<IConnectionInformation> connectionCallback, ConnectionState state, string message)
        {
            Logger.Debug(CultureInfo.InvariantCulture, m => m("Connection {0}: {1}", state, message));
            connectionCallback?.Invoke(new ConnectionInformation(state, message));
        }

        #endregion
    }
}
