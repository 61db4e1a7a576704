using System;
using System.Globalization;
using System.Threading;
using Common.Logging;
using EikonDesktopDataAPI;

namespace EikonConnect.Properties
{
    /// <summary>
    /// The connection to the desktop data API: creates the API object and waits until it is connected.
    /// There is no COM activation on Linux, so the object is the stand-in's (stubs/EikonDesktopDataAPI), created here.
    /// </summary>
    public class ApiConnectionService
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private static readonly TimeSpan ConnectionTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// The connected desktop data API object.
        /// </summary>
        public readonly EikonDesktopDataAPI.EikonDesktopDataAPI eikonApi;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the desktop data API object, initializes it and waits for OnStatusChanged(Connected).
        /// </summary>
        /// <exception cref="TimeoutException">The API did not connect in time.</exception>
        public ApiConnectionService()
        {
            EikonDesktopDataAPI.EikonDesktopDataAPI api = new EikonDesktopDataAPIStandIn.EikonDesktopDataAPI();
            ManualResetEventSlim connected = new ManualResetEventSlim(false);
            _IEikonDesktopDataAPIEvents_OnStatusChangedEventHandler handler = status =>
            {
                Logger.DebugFormat("Desktop data API status: {0}", status);
                if (status == EEikonStatus.Connected)
                    connected.Set();
            };

            api.OnStatusChanged += handler;
            api.Initialize();
            bool isConnected = connected.Wait(ConnectionTimeout);
            api.OnStatusChanged -= handler;

            if (!isConnected)
                throw new TimeoutException(string.Format(CultureInfo.InvariantCulture, "The desktop data API did not connect within {0}.", ConnectionTimeout));

            this.eikonApi = api;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The connected desktop data API object (the same as <see cref="eikonApi"/>).
        /// </summary>
        public EikonDesktopDataAPI.EikonDesktopDataAPI Instance
        {
            get { return this.eikonApi; }
        }

        #endregion
    }
}
