/*
 * Forwards calls on the raw realtime subscription callback interface across the IEikonBus to a
 * remote stub identified by a stub id. Each callback method takes a new call id, packs its
 * arguments into a request DTO and posts it under that method's index. Exceptions raised while
 * building or posting are logged and not rethrown, so callers never see a failure. Proxies compare
 * equal when they target the same stub id.
 */
#region using

using System;
using System.Globalization;
using System.Linq;
using CyvaVio.Eikon.Ipc.Infra.Common;
using CyvaVio.Eikon.Ipc.Infra.Serializers;
using CyvaVio.Eikon.Ipc.Infra.Stubs;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using IRemotingServices = CyvaVio.Eikon.Ipc.Infra.IRemotingServices;
using IStubRemotingServices = CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices;

#endregion

namespace CyvaVio.Eikon.Ipc
{
    public class RawRealtimeSubscriptionCallbackProxyImpl : ProxyBase, IRawRealtimeSubscriptionCallback
    {
        #region Construction

        /// <summary>
        /// The three names are added in the same order as the IndexOf constants 0, 1 and 2 that are
        /// later passed to PostDto. Keep both in step when adding or reordering methods.
        /// </summary>
        public RawRealtimeSubscriptionCallbackProxyImpl(IEikonBus bus, IRemotingServices proxyServices, IStubRemotingServices stubServices, string stubId, TimeSpan globalReceiveTimeout) : base(bus, proxyServices, stubServices, stubId, "IRawRealtimeSubscriptionCallback") 
        {
            this.globalTimeout = globalReceiveTimeout;

            base.AddMethod("OnImage", ProxyStubOptions.NONE);
            base.AddMethod("OnUpdate", ProxyStubOptions.NONE);
            base.AddMethod("OnStatus", ProxyStubOptions.NONE);
        }

        /// <summary>
        /// Same as the main constructor, but with a receive timeout of 30 seconds.
        /// </summary>
        public RawRealtimeSubscriptionCallbackProxyImpl(IEikonBus bus, IRemotingServices proxyServices, IStubRemotingServices stubServices, string stubId) : this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30))
        { }

        #endregion

        #region Logging

        private static readonly Common.Logging.ILog Logger = Common.Logging.LogManager.GetCurrentClassLogger();

        #endregion

        #region Interface Implementation
        
        /// <summary>
        /// Builds a new proxy on every call, using the 30 second default timeout. Two proxies
        /// returned for the same stubID are equal under Equals and share a hash code.
        /// </summary>
        public static IRawRealtimeSubscriptionCallback GetProxyForStubID(string stubID, IEikonBus bus, IRemotingServices proxyServices, IStubRemotingServices stubServices)
        {
            var p = new RawRealtimeSubscriptionCallbackProxyImpl(bus, proxyServices, stubServices, stubID);
            return p;
        }

        #endregion

        private readonly TimeSpan globalTimeout;

        /// <summary>
        /// Method index passed to PostDto for OnImage requests; it matches the first AddMethod
        /// call.
        /// </summary>
        private static readonly int IndexOf_OnImage = 0;
        public void OnImage(int subscriptionId, RawRealtimeRecord[] records)
        {
            // new call-id
            uint callId = CreateNewCallId();

            try
            {
                // A null records array is sent as an empty array. Otherwise each record is
                // converted in order, so 3 records give 3 DTOs in the same order.
                var dtoObj = new IRawRealtimeSubscriptionCallback_OnImage_Request()
                           	{
                           		subscriptionId = subscriptionId,
                           		records = (records ?? Enumerable.Empty<RawRealtimeRecord>()).Select(dto => RawRealtimeRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray()
                           	};
                dtoObj.CallId = callId;
                // The call id is taken before the try block, so a call whose conversion fails has
                // still used up an id.
                PostDto(IndexOf_OnImage, dtoObj);
            }
            catch (Exception ex)
            {
                // The error is only logged, and nothing is returned or awaited, so the caller
                // cannot tell whether the post reached the wire.
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
            }
        }

        private static readonly int IndexOf_OnUpdate = 1;
        /// <summary>
        /// Works like OnImage, but builds the OnUpdate request type and posts it under index 1.
        /// </summary>
        public void OnUpdate(int subscriptionId, RawRealtimeRecord[] records)
        {
            // new call-id
            uint callId = CreateNewCallId();

            try
            {
                var dtoObj = new IRawRealtimeSubscriptionCallback_OnUpdate_Request()
                           	{
                           		subscriptionId = subscriptionId,
                           		records = (records ?? Enumerable.Empty<RawRealtimeRecord>()).Select(dto => RawRealtimeRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray()
                           	};
                dtoObj.CallId = callId;
                PostDto(IndexOf_OnUpdate, dtoObj);
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
            }
        }

        private static readonly int IndexOf_OnStatus = 2;
        public void OnStatus(int subscriptionId, string item, int statusCode)
        {
            // new call-id
            uint callId = CreateNewCallId();

            try
            {
                // The item and statusCode values are copied as they are, with no conversion. A
                // null item is put into the DTO unchanged.
                var dtoObj = new IRawRealtimeSubscriptionCallback_OnStatus_Request()
                           	{
                           		subscriptionId = subscriptionId,
                           		item = item,
                           		statusCode = statusCode
                           	};
                dtoObj.CallId = callId;
                PostDto(IndexOf_OnStatus, dtoObj);
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
            }
        }

        /// <summary>
        /// Identity depends only on the stub id. The bus, the remoting services and the timeout are
        /// ignored, so proxies built over different buses but for the same stub are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            RawRealtimeSubscriptionCallbackProxyImpl other = obj as RawRealtimeSubscriptionCallbackProxyImpl;
            if (other == null)
                return false;

            return base.StubId == other.StubId;
        }
        
        public override int GetHashCode()
        {
            // Hashes the same field that Equals compares, so equal proxies land in the same hash
            // bucket.
            return base.StubId.GetHashCode();
        }
    }
}
