/*
 * Forwards order-book subscription callbacks (image, update and status) over the IPC bus to a
 * remote stub identified by a stub id. Each callback method draws a new call id, copies its
 * arguments into the matching request DTO and posts it through ProxyBase under a fixed method
 * index. Record and key-update arrays are converted element by element into DTO arrays. Any
 * failure while building or posting is logged and swallowed, never raised to the caller. Proxies
 * compare and hash by stub id alone.
 */
using System;
using System.Globalization;
using System.Linq;

using Common.Logging;
using CyvaVio.Eikon.Ipc.Infra;
using IStubs = CyvaVio.Eikon.Ipc.Infra.Stubs;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace CyvaVio.Eikon.Ipc
{
    public class RawOrderBookSubscriptionCallbackProxyImpl : ProxyBase, IRawOrderBookSubscriptionCallback
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These three indices follow the order of the AddMethod calls in the constructor (OnImage
        /// 0, OnUpdate 1, OnStatus 2); adding or reordering a method means changing both places
        /// together.
        /// </summary>
        private static readonly int IndexOf_OnImage = 0;
        private static readonly int IndexOf_OnUpdate = 1;
        private static readonly int IndexOf_OnStatus = 2;

        private readonly TimeSpan globalTimeout;
        #endregion

        #region Constructors

        public RawOrderBookSubscriptionCallbackProxyImpl(IEikonBus bus, IRemotingServices proxyServices, IStubs.IRemotingServices stubServices, string stubId, TimeSpan globalReceiveTimeout)
            : base(bus, proxyServices, stubServices, stubId, @"IRawOrderBookSubscriptionCallback")
        {
            this.globalTimeout = globalReceiveTimeout;

            // Create options for each contract's methods
            base.AddMethod("OnImage", ProxyStubOptions.None);
            base.AddMethod("OnUpdate", ProxyStubOptions.None);
            base.AddMethod("OnStatus", ProxyStubOptions.None);
        }

        public RawOrderBookSubscriptionCallbackProxyImpl(IEikonBus bus, IRemotingServices proxyServices, IStubs.IRemotingServices stubServices, string stubId)
            : this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30))
        {
        }

        /// <summary>
        /// Factory for when only a stub id is known; it always uses the 30-second default timeout.
        /// </summary>
        public static IRawOrderBookSubscriptionCallback GetProxyForStubID(string stubID, IEikonBus bus, IRemotingServices proxyServices, IStubs.IRemotingServices stubServices)
        {
            IRawOrderBookSubscriptionCallback ret = new RawOrderBookSubscriptionCallbackProxyImpl(bus, proxyServices, stubServices, stubID);
            return ret;
        }

        #endregion

        #region IRawOrderBookSubscriptionCallback

        public void OnImage(int subscriptionId, RawOrderBookRecord[] summary, RawOrderBookRecord[] bidSideRecords, RawOrderBookRecord[] askSideRecords)
        {
            // Drawn outside the try block, so a call id is used up even when building or posting
            // the request fails.
            uint callId = this.CreateNewCallId();

            try
            {
                IRawOrderBookSubscriptionCallback_OnImage_Request request = new IRawOrderBookSubscriptionCallback_OnImage_Request();
                request.subscriptionId = subscriptionId;
                // A null array becomes an empty DTO array, so the receiver cannot tell null from
                // empty; for example, a null summary and a zero-length summary both arrive as zero
                // records. Each element, null or not, is passed to the converter as it is.
                request.summary = (summary ?? Enumerable.Empty<RawOrderBookRecord>()).Select((dto) => RawOrderBookRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
                request.bidSideRecords = (bidSideRecords ?? Enumerable.Empty<RawOrderBookRecord>()).Select((dto) => RawOrderBookRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
                request.askSideRecords = (askSideRecords ?? Enumerable.Empty<RawOrderBookRecord>()).Select((dto) => RawOrderBookRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
                request.CallId = callId;
                this.PostDto(IndexOf_OnImage, request);
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so the caller of the callback never sees a posting
                // failure.
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
            }
        }

        public void OnUpdate(int subscriptionId, RawOrderBookRecord[] summary, RawOrderBookRecord[] bidSideRecords, RawOrderBookKeyUpdate[] addedRemovedBidItems, RawOrderBookRecord[] askSideRecords, RawOrderBookKeyUpdate[] addedRemovedAskItems)
        {
            uint callId = this.CreateNewCallId();

            try
            {
                IRawOrderBookSubscriptionCallback_OnUpdate_Request request = new IRawOrderBookSubscriptionCallback_OnUpdate_Request();
                request.subscriptionId = subscriptionId;
                request.summary = (summary ?? Enumerable.Empty<RawOrderBookRecord>()).Select((dto) => RawOrderBookRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
                request.bidSideRecords = (bidSideRecords ?? Enumerable.Empty<RawOrderBookRecord>()).Select((dto) => RawOrderBookRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
                // The added/removed key updates for each side use their own DTO converter but the
                // same rule, null becomes empty, as the record arrays.
                request.addedRemovedBidItems = (addedRemovedBidItems ?? Enumerable.Empty<RawOrderBookKeyUpdate>()).Select((dto) => RawOrderBookKeyUpdateDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
                request.askSideRecords = (askSideRecords ?? Enumerable.Empty<RawOrderBookRecord>()).Select((dto) => RawOrderBookRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
                request.addedRemovedAskItems = (addedRemovedAskItems ?? Enumerable.Empty<RawOrderBookKeyUpdate>()).Select((dto) => RawOrderBookKeyUpdateDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
                request.CallId = callId;
                // Update requests go out under index 1, which is separate from the image index, so
                // the receiving side can tell a full image from an incremental update by method.
                this.PostDto(IndexOf_OnUpdate, request);
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
            }
        }

        public void OnStatus(int subscriptionId, string item, int statusCode)
        {
            uint callId = this.CreateNewCallId();

            try
            {
                // Status carries no arrays; item and statusCode are copied unchanged, and a null
                // item stays null.
                IRawOrderBookSubscriptionCallback_OnStatus_Request request = new IRawOrderBookSubscriptionCallback_OnStatus_Request();
                request.subscriptionId = subscriptionId;
                request.item = item;
                request.statusCode = statusCode;
                request.CallId = callId;
                this.PostDto(IndexOf_OnStatus, request);
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
            }
        }

        /// <summary>
        /// Equality rests only on the target stub id, not on bus or services; a null argument or
        /// any other type is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                var other = obj as RawOrderBookSubscriptionCallbackProxyImpl;

                if (other != null)
                {
                    return (this.StubId == other.StubId);
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same key that Equals compares, so proxies for one stub share one entry in
            // hash-based collections; a null StubId would throw here.
            return this.StubId.GetHashCode();
        }

        #endregion


    }
}
