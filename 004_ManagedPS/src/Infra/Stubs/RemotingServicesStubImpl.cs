using System;
using System.Globalization;
using Common.Logging;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace CyvaVio.Eikon.Ipc.Infra.Stubs
{
    /// <summary>
    /// Root stub of the local remoting services ("Core" on the server, "ClientCore" on the clients): passes the
    /// OnProxyDestroyed messages of the other side to <c>implementation</c>, the local stub registry.
    /// </summary>
    public class RemotingServicesStubImpl : StubBase
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        private IRemotingServices implementation;

        #endregion

        #region Constructors

        /// <summary>Initializes the remoting stub <paramref name="stubId"/>.</summary>
        /// <param name="bus">The bus to listen on.</param>
        /// <param name="remoteCoreProxy">The remoting services of the other side.</param>
        /// <param name="stubServices">The local stub registry this stub registers in; may be null.</param>
        /// <param name="stubId">The well-known id of this stub.</param>
        /// <param name="implementation">The implementation, the local <see cref="ManagedInfra.IStubManager"/>.</param>
        public RemotingServicesStubImpl(IEikonBus bus, Infra.IRemotingServices remoteCoreProxy, IRemotingServices stubServices, string stubId, IRemotingServices implementation)
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRemotingServices", true)
        {
            Ensure.ArgumentNotNull(implementation, "implementation");
            this.implementation = implementation;
            AddMethod("OnProxyDestroyed", ProxyStubOptions.OnewayMethod, OnProxyDestroyedRequestReceived);
        }

        #endregion

        #region Functions handling requests

        private void OnProxyDestroyedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                var dto = GetDtoFromBytes<IRemotingServices_OnProxyDestroyed_Request>(request);
                implementation.OnProxyDestroyed(dto.proxyStubID);
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnProxyDestroyed request."), ex);
            }
        }

        #endregion

        #region IDisposable

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                implementation = null;
            base.Dispose(disposing);
        }

        #endregion
    }
}
