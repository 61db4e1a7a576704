/*
 * Forwards the IRawHttpRequestCallback contract's single callback over the IPC bus to a remote
 * stub identified by a stub id. OnResponseReceived converts its argument into a request DTO, tags
 * it with a fresh call id and posts it through ProxyBase under the index of the method name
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
    public class RawHttpRequestCallbackProxyImpl : ProxyBase, IRawHttpRequestCallback
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Index passed to PostDto; it matches the position of "OnResponseReceived" among the names
        /// the constructor registers with AddMethod, so the two must stay in the same order.
        /// </summary>
        private static readonly int IndexOf_OnResponseReceived = 0;

        private readonly TimeSpan globalTimeout;
        #endregion

        #region Constructors

        public RawHttpRequestCallbackProxyImpl(IEikonBus bus, IRemotingServices proxyServices, IStubs.IRemotingServices stubServices, string stubId, TimeSpan globalReceiveTimeout)
            : base(bus, proxyServices, stubServices, stubId, @"IRawHttpRequestCallback")
        {
            this.globalTimeout = globalReceiveTimeout;

            // Create options for each contract's methods
            base.AddMethod("OnResponseReceived", ProxyStubOptions.None);
        }

        public RawHttpRequestCallbackProxyImpl(IEikonBus bus, IRemotingServices proxyServices, IStubs.IRemotingServices stubServices, string stubId)
            : this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30))
        {
        }

        /// <summary>
        /// Factory for when only a stub id is known; it always uses the 30-second default timeout,
        /// and it takes stubID first, unlike the constructors.
        /// </summary>
        public static IRawHttpRequestCallback GetProxyForStubID(string stubID, IEikonBus bus, IRemotingServices proxyServices, IStubs.IRemotingServices stubServices)
        {
            IRawHttpRequestCallback ret = new RawHttpRequestCallbackProxyImpl(bus, proxyServices, stubServices, stubID);
            return ret;
        }

        #endregion

        #region IRawHttpRequestCallback

        public void OnResponseReceived(HttpResponsePayload responsePayload)
        {
            // The call id is drawn before the try block, so one is used up even if building or
            // posting the request fails.
            uint callId = this.CreateNewCallId();

            try
            {
                IRawHttpRequestCallback_OnResponseReceived_Request request = new IRawHttpRequestCallback_OnResponseReceived_Request();
                // A null payload is sent as a null field rather than rejected; otherwise it is
                // converted to its DTO form.
                request.responsePayload = (responsePayload == null) ? null : HttpResponsePayloadDTO.CreateDTOObjectFromAPIObject(responsePayload);
                request.CallId = callId;
                this.PostDto(IndexOf_OnResponseReceived, request);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller never sees a posting failure.
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
            }
        }

        /// <summary>
        /// Equality rests only on the target stub id; a null argument or any other type is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                var other = obj as RawHttpRequestCallbackProxyImpl;

                if (other != null)
                {
                    return (this.StubId == other.StubId);
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same key that Equals compares, keeping the two consistent for hash-based
            // collections; a null StubId would throw here.
            return this.StubId.GetHashCode();
        }

        #endregion


    }
}
