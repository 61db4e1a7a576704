// STAND-IN for the desktop data API COM object (coclass EikonDesktopDataAPI): connects at once and hands out the
// search and Dex2 managers of this stand-in. There is no COM activation on Linux: callers construct it.
using System.Threading;
using EikonDesktopDataAPI;

namespace EikonDesktopDataAPIStandIn
{
    /// <summary>
    /// The desktop data API object: <see cref="Initialize"/> raises OnStatusChanged(Connected) on a pool thread.
    /// </summary>
    public class EikonDesktopDataAPI : global::EikonDesktopDataAPI.EikonDesktopDataAPI
    {
        private EEikonStatus status = EEikonStatus.Disconnected;

        /// <summary>Raised when the connection status changes.</summary>
        public event _IEikonDesktopDataAPIEvents_OnStatusChangedEventHandler OnStatusChanged;

        /// <summary>Starts connecting; returns the status at the time of the call.</summary>
        public EEikonStatus Initialize()
        {
            EEikonStatus current = this.status;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                this.status = EEikonStatus.Connected;
                _IEikonDesktopDataAPIEvents_OnStatusChangedEventHandler handler = this.OnStatusChanged;
                if (handler != null)
                    handler(EEikonStatus.Connected);
            });
            return current;
        }

        /// <summary>Creates a Dex2 manager.</summary>
        public object CreateDex2Mgr()
        {
            return new Dex2Mgr();
        }

        /// <summary>Creates a search manager.</summary>
        public object CreateRSearchMgr()
        {
            return new RSearchMgr();
        }
    }
}
