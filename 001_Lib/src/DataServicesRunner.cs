using System;
using System.Globalization;
using System.Threading;
using System.Windows.Threading;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.Common;

namespace EikonConnect.Properties
{
    /// <summary>
    /// Runs one request of the DataAccess SDK synchronously: initializes the data services if nobody has, starts the
    /// request and runs the dispatcher of the calling thread (the SDK hands its work to it) until the request is done.
    /// </summary>
    internal static class DataServicesRunner
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>The application code EikonConnect registers with.</summary>
        internal const string ApplicationCode = "EikonConnect";

        private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(60);

        #endregion

        #region Methods

        /// <summary>
        /// Starts a request and waits for its answer, running the dispatcher meanwhile.
        /// </summary>
        /// <param name="start">Starts the request on the data services; it calls the first action with the answer, or the second with an error text.</param>
        /// <returns>The answer.</returns>
        /// <exception cref="InvalidOperationException">The request or the data services failed.</exception>
        /// <exception cref="TimeoutException">No answer came in time.</exception>
        internal static string Run(Action<IDataServices, Action<string>, Action<string>> start)
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            string answer = null;
            string failure = null;
            Action<string> done = text =>
            {
                answer = text;
                dispatcher.InvokeShutdown();
            };
            Action<string> fail = text =>
            {
                failure = text;
                dispatcher.InvokeShutdown();
            };
            EventHandler<DataServicesStateChangedEventArgs> stateChanged = (sender, e) =>
            {
                Logger.DebugFormat("Data services state: {0}", e.State);
                if (e.State == DataServicesState.Error)
                    fail("The data services could not start.");
            };

            IDataServices services = DataServices.Instance;
            services.StateChanged += stateChanged;
            try
            {
                if (services.State == DataServicesState.None)
                    services.Initialize(ApplicationCode);

                start(services, done, fail);
                using (new Timer(_ => dispatcher.InvokeShutdown(), null, RequestTimeout, Timeout.InfiniteTimeSpan))
                    Dispatcher.Run();
            }
            finally
            {
                services.StateChanged -= stateChanged;
            }

            if (failure != null)
                throw new InvalidOperationException(failure);
            if (answer == null)
                throw new TimeoutException(string.Format(CultureInfo.InvariantCulture, "The data services did not answer within {0}.", RequestTimeout));
            return answer;
        }

        #endregion
    }
}
