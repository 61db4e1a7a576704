using System;
using System.Linq;
using System.Globalization;
using ProtoBuf;
using Common.Logging;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.Infra.Proxy;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    /// <summary>
    /// This is abstract class which handles exception cases while proxy is invoking client methods
    /// </summary>
    public class RawGenericMessageSubscriptionCallbackExProxyImpl : ProxyBase, IRawGenericMessageSubscriptionCallbackEx {

        // Note: always use Localized Format Strings for logging. For older projects which has non localized versions
        // remove - CultureInfo.InvariantCulture from ILog interface

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /* IndexOf_OnImage */
        private static readonly int IndexOf_OnImage = 0;
        /* IndexOf_OnUpdate */
        private static readonly int IndexOf_OnUpdate = 1;
        /* IndexOf_OnStatus */
        private static readonly int IndexOf_OnStatus = 2;
        /* IndexOf_OnGenericMessage */
        private static readonly int IndexOf_OnGenericMessage = 3;
        /* IndexOf_OnGenericMessageError */
        private static readonly int IndexOf_OnGenericMessageError = 4;

        private readonly TimeSpan globalTimeout;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bus">IEikonBus instance which client uses to communicate</param>
        /// <param name="proxyServices">IRemotingServices instance used internally</param> 
        /// <param name="stubServices">IRemotingServices instance used internally</param> 
        /// <param name="stubId">Stubid whose methods client needs to invoke</param>
        /// <param name="globalReceiveTimeout">Time out for all methods in proxy</param>
        public RawGenericMessageSubscriptionCallbackExProxyImpl(
            IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId,
            TimeSpan globalReceiveTimeout) : base(bus, proxyServices, stubServices, stubId, "IRawGenericMessageSubscriptionCallbackEx") {
            globalTimeout = globalReceiveTimeout;
            this.AddMethod("OnImage", ProxyStubOptions.None);
            this.AddMethod("OnUpdate", ProxyStubOptions.None);
            this.AddMethod("OnStatus", ProxyStubOptions.None);
            this.AddMethod("OnGenericMessage", ProxyStubOptions.None);
            this.AddMethod("OnGenericMessageError", ProxyStubOptions.None);
        }

        /// <param name="bus">IEikonBus instance which client uses to communicate</param> 
        /// <param name="proxyServices">IRemotingServices instance used internally</param> 
        /// <param name="stubServices">IRemotingServices instance used internally</param> 
        /// <param name="stubId">Stubid whose methods client needs to invoke</param>
        public RawGenericMessageSubscriptionCallbackExProxyImpl(IEikonBus bus, 
            Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId)
            : this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30)) {}

        /// <summary>
        ///  Factory method to return a proxy
        /// </summary>
        /// <param name="stubID">StubID for which proxy is requested</param>
        /// <param name="bus">IEikonBus instance which client uses to communicate</param>
        /// <param name="proxyServices">IRemotingServices instance used internally</param>
        /// <param name="stubServices">IRemotingServices instance used internally</param>
        public static IRawGenericMessageSubscriptionCallbackEx GetProxyForStubID(string stubID, 
            IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices) {
            IRawGenericMessageSubscriptionCallbackEx proxy = new RawGenericMessageSubscriptionCallbackExProxyImpl(bus, proxyServices, stubServices, stubID);
            return proxy;
        }

        /// <summary>
        /// This is the implementation for Method OnImage. Errors while posting are logged.
        /// </summary>
        /// <param name="subscriptionId">subscriptionId used to find the corresponding item name</param>
        /// <param name="records">Array of [T:RawRealtimeRecord] containing images of fields that were available at the time of subscription</param>
        public void OnImage(int subscriptionId, RawRealtimeRecord[] records) {
            uint thisCallId = base.CreateNewCallId();
            try {
                IRawGenericMessageSubscriptionCallbackEx_OnImage_Request req = new IRawGenericMessageSubscriptionCallbackEx_OnImage_Request() {
                    subscriptionId = subscriptionId,
                    records = (records ?? Enumerable.Empty<RawRealtimeRecord>()).Select(dto => { return RawRealtimeRecordDTO.CreateDTOObjectFromAPIObject(dto); }).ToArray()
                };
                req.CallId = thisCallId;
                PostDto<IRawGenericMessageSubscriptionCallbackEx_OnImage_Request>(IndexOf_OnImage, req);
            } catch (Exception exception) {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exception);
            }
        }

        /// <summary>
        /// This is the implementation for Method OnUpdate. Errors while posting are logged.
        /// </summary>
        /// <param name="subscriptionId">subscriptionId used to find the corresponding item name</param>
        /// <param name="records">Array of [T:RawRealtimeRecord] containing fields that have been updated by this update message</param>
        public void OnUpdate(int subscriptionId, RawRealtimeRecord[] records) {
            uint thisCallId = base.CreateNewCallId();
            try {
                IRawGenericMessageSubscriptionCallbackEx_OnUpdate_Request req = new IRawGenericMessageSubscriptionCallbackEx_OnUpdate_Request() {
                    subscriptionId = subscriptionId,
                    records = (records ?? Enumerable.Empty<RawRealtimeRecord>()).Select(dto => { return RawRealtimeRecordDTO.CreateDTOObjectFromAPIObject(dto); }).ToArray()
                };
                req.CallId = thisCallId;
                PostDto<IRawGenericMessageSubscriptionCallbackEx_OnUpdate_Request>(IndexOf_OnUpdate, req);
            } catch (Exception exception) {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exception);
            }
        }

        /// <summary>
        /// This is the implementation for Method OnStatus. Errors while posting are logged.
        /// </summary>
        /// <param name="subscriptionId">subscriptionId used to find the corresponding item name</param>
        /// <param name="itemStatus">RawRealtimeStatus containing subscription status</param>
        public void OnStatus(int subscriptionId, RawRealtimeStatus itemStatus) {
            uint thisCallId = base.CreateNewCallId();
            try {
                IRawGenericMessageSubscriptionCallbackEx_OnStatus_Request req = new IRawGenericMessageSubscriptionCallbackEx_OnStatus_Request() {
                    subscriptionId = subscriptionId,
                    itemStatus = itemStatus == null ? null : RawRealtimeStatusDTO.CreateDTOObjectFromAPIObject(itemStatus)
                };
                req.CallId = thisCallId;
                PostDto<IRawGenericMessageSubscriptionCallbackEx_OnStatus_Request>(IndexOf_OnStatus, req);
            } catch (Exception exception) {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exception);
            }
        }

        /// <summary>
        /// This is the implementation for Method OnGenericMessage. Errors while posting are logged.
        /// </summary>
        /// <param name="subscriptionId">subscriptionId used to find the corresponding item name and layout</param>
        /// <param name="messages">Array of [T:RawGenericMessage] containing fields layout information retrieved from server</param>
        public void OnGenericMessage(int subscriptionId, RawGenericMessage[] messages) {
            uint thisCallId = base.CreateNewCallId();
            try {
                IRawGenericMessageSubscriptionCallbackEx_OnGenericMessage_Request req = new IRawGenericMessageSubscriptionCallbackEx_OnGenericMessage_Request() {
                    subscriptionId = subscriptionId,
                    messages = (messages ?? Enumerable.Empty<RawGenericMessage>()).Select(dto => { return RawGenericMessageDTO.CreateDTOObjectFromAPIObject(dto); }).ToArray()
                };
                req.CallId = thisCallId;
                PostDto<IRawGenericMessageSubscriptionCallbackEx_OnGenericMessage_Request>(IndexOf_OnGenericMessage, req);
            } catch (Exception exception) {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exception);
            }
        }

        /// <summary>
        /// This is the implementation for Method OnGenericMessageError. Errors while posting are logged.
        /// </summary>
        /// <param name="subscriptionId">subscriptionId to identify subscription</param>
        /// <param name="errorCode">errorCode to identify cause of error</param>
        /// <param name="errorMessage">errorMessage to identify reason of error</param>
        public void OnGenericMessageError(int subscriptionId, int errorCode, string errorMessage) {
            uint thisCallId = base.CreateNewCallId();
            try {
                IRawGenericMessageSubscriptionCallbackEx_OnGenericMessageError_Request req = new IRawGenericMessageSubscriptionCallbackEx_OnGenericMessageError_Request() {
                    subscriptionId = subscriptionId,
                    errorCode = errorCode,
                    errorMessage = errorMessage
                };
                req.CallId = thisCallId;
                PostDto<IRawGenericMessageSubscriptionCallbackEx_OnGenericMessageError_Request>(IndexOf_OnGenericMessageError, req);
            } catch (Exception exception) {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exception);
            }
        }

        /// <summary>
        /// Two proxies are equal when they refer to the same stub id.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            var other = obj as RawGenericMessageSubscriptionCallbackExProxyImpl;
            if (other == null) {
                return false;
            }

            return StubId == other.StubId;
        }

        public override int GetHashCode() {
            return StubId.GetHashCode();
        }

    /* This file was generated. Do not edit. */
    }

}
