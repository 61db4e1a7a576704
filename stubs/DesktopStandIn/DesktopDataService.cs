// STAND-IN for the desktop application's data service: the realtime and chain services of each client.
using CyvaVio.Udap.Ipc.Managed.Common;

namespace DesktopStandIn
{
    /// <summary>
    /// The stand-in's <see cref="CyvaVio.Eikon.Ipc.Stubs.IRawDataService"/>: the same per-client services for a cookie.
    /// </summary>
    public class DesktopDataService : CyvaVio.Eikon.Ipc.Stubs.IRawDataService
    {
        private readonly UdapService udapService;

        /// <summary>
        /// Creates the data service over the clients of the UDAP service.
        /// </summary>
        /// <param name="udapService">The UDAP service that knows the clients.</param>
        public DesktopDataService(UdapService udapService)
        {
            Ensure.ArgumentNotNull(udapService, "udapService");
            this.udapService = udapService;
        }

        /// <summary>The client's realtime service.</summary>
        public CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeService GetRawRealTimeService(string clientCookie)
        {
            return udapService.GetClient(clientCookie).Realtime;
        }

        /// <summary>The client's chain service.</summary>
        public CyvaVio.Eikon.Ipc.Stubs.IRawChainService GetRawChainService(string clientCookie)
        {
            return udapService.GetClient(clientCookie).Chain;
        }
    }
}
