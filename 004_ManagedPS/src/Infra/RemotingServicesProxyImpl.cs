using System;
using System.Globalization;
using Common.Logging;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace CyvaVio.Eikon.Ipc.Infra
{
    /// <summary>
    /// Proxy of the remoting services of the other side ("Core" on the server, "ClientCore" on the clients): tells it
    /// when a proxy to one of its stubs is destroyed.
    /// </summary>
    public class RemotingServicesProxyImpl : ProxyBase, IRemotingServices
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        private static readonly int IndexOf_OnProxyDestroyed = 0;

        #endregion

        #region Constructors

        /// <summary>Initializes a proxy to the remoting stub <paramref name="stubId"/>.</summary>
        /// <param name="bus">The bus to talk on.</param>
        /// <param name="stubServices">The local stub registry; may be null.</param>
        /// <param name="stubId">The id of the remote remoting stub.</param>
        public RemotingServicesProxyImpl(IEikonBus bus, Stubs.IRemotingServices stubServices, string stubId)
            : base(bus, null, stubServices, stubId, "IRemotingServices")
        {
            AddMethod("OnProxyDestroyed", ProxyStubOptions.OnewayMethod);
        }

        #endregion

        #region IRemotingServices

        /// <inheritdoc />
        public void OnProxyDestroyed(string proxyStubID)
        {
            try
            {
                var dto = new IRemotingServices_OnProxyDestroyed_Request { CallId = CreateNewCallId(), proxyStubID = proxyStubID };
                PostDto(IndexOf_OnProxyDestroyed, dto);
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
            }
        }

        #endregion
    }
}
