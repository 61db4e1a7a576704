/*
 * Forwards the IRawRealtimeServiceCallback contract's service-status notification over the IPC bus
 * to a remote stub identified by a stub id. OnServiceStatusChanged copies its arguments into a
 * request DTO, tags it with a fresh call id and posts it through ProxyBase under the index
 * registered in the constructor. Proxies compare and hash by stub id alone.
 */
using System;
using System.Globalization;

using Common.Logging;
using CyvaVio.Eikon.Ipc.Infra;
using IStubs = CyvaVio.Eikon.Ipc.Infra.Stubs;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace CyvaVio.Eikon.Ipc
{
    public class RawRealtimeServiceCallbackProxyImpl : ProxyBase, IRawRealtimeServiceCallback
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Matches the position of "OnServiceStatusChanged" in the constructor's AddMethod calls;
        /// PostDto uses it to pick the method.
        /// </summary>
        private static readonly int IndexOf_OnServiceStatusChanged = 0;

        private readonly TimeSpan globalTimeout;
        #endregion

        #region Constructors

        public RawRealtimeServiceCallbackProxyImpl(IEikonBus bus, IRemotingServices proxyServices, IStubs.IRemotingServices stubServices, string stubId, TimeSpan globalReceiveTimeout)
            : base(bus, proxyServices, stubServices, stubId, @"IRawRealtimeServiceCallback")
        {
            this.globalTimeout = globalReceiveTimeout;

            // Create options for each contract's methods
            base.AddMethod("OnServiceStatusChanged", ProxyStubOptions.None);
        }

        public RawRealtimeServiceCallbackProxyImpl(IEikonBus bus, IRemotingServices proxyServices, IStubs.IRemotingServices stubServices, string stubId)
            : this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30))
        {
        }

        /// <summary>
        /// Factory for when only a stub id is known; it always uses the 30-second default timeout.
        /// </summary>
        public static IRawRealtimeServiceCallback GetProxyForStubID(string stubID, IEikonBus bus, IRemotingServices proxyServices, IStubs.IRemotingServices stubServices)
        {
            IRawRealtimeServiceCallback ret = new RawRealtimeServiceCallbackProxyImpl(bus, proxyServices, stubServices, stubID);
            return ret;
        }

        #endregion

        #region IRawRealtimeServiceCallback

        public void OnServiceStatusChanged(string name, string realServiceName, string description, bool isLocalContribService, bool isRealService, ServiceState state)
        {
            // Drawn before the try block, so a call id is used up even when posting fails.
            uint callId = this.CreateNewCallId();

            try
            {
                IRawRealtimeServiceCallback_OnServiceStatusChanged_Request request = new IRawRealtimeServiceCallback_OnServiceStatusChanged_Request();
                request.name = name;
                request.realServiceName = realServiceName;
                request.description = description;
                request.isLocalContribService = isLocalContribService;
                request.isRealService = isRealService;
                // The enum is carried across by its number, so ServiceState and ServiceStateDTO
                // must keep the same numeric values; a value with no named DTO member still passes
                // through unchecked as its integer.
                request.state = (ServiceStateDTO)(int)state;
                request.CallId = callId;
                this.PostDto(IndexOf_OnServiceStatusChanged, request);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller never sees a posting failure.
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                var other = obj as RawRealtimeServiceCallbackProxyImpl;

                if (other != null)
                {
                    // Two proxies are equal when they target the same stub id; null or any other
                    // type is unequal.
                    return (this.StubId == other.StubId);
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same key that Equals uses; a null StubId would throw here.
            return this.StubId.GetHashCode();
        }

        #endregion


    }
}
