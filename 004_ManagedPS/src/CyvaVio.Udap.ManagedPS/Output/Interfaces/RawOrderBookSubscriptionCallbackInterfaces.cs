/*
 * Turns order-book callbacks that arrive as byte arrays into calls on an
 * IRawOrderBookSubscriptionCallback implementation. Three handlers, for image, update and status,
 * are registered with the base class by name. Each handler decodes a typed request and converts
 * every record list to an array of API objects before calling the implementation.
 * GetStubIdForImplementation uses a static map so one implementation object has one stub id,
 * creating a stub on first use and counting later uses. Dispose removes that entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logging;
using ProtoBuf;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.Infra.Stubs;
using CyvaVio.Eikon.Ipc.Managed.Proxy;
using CyvaVio.Eikon.Ipc.ManagedInfra;
using CyvaVio.Eikon.Ipc.ManagedProtoBufSerialization;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace CyvaVio.Eikon.Ipc.Stubs
{
    public class RawOrderBookSubscriptionCallbackStubImpl : StubBase
    {
        /// <summary>
        /// Receives the decoded callbacks; set to null by Dispose.
        /// </summary>
        IRawOrderBookSubscriptionCallback implementation;
        /// <summary>
        /// Decides whether Dispose also disposes the implementation. Only the six-argument
        /// constructor can set it true.
        /// </summary>
        readonly bool isImplementationOwner;
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static and shared across all stubs of this class. It maps each implementation object to
        /// its stub id; Dispose removes the entry.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IRawOrderBookSubscriptionCallback, string> ImplementationToStubIdMap
            = new System.Collections.Concurrent.ConcurrentDictionary<IRawOrderBookSubscriptionCallback, string>();

        /// <summary>
        /// Stores the target and ownership flag, then registers the three handlers with
        /// RequiresIPCInitialization.
        /// </summary>
        public RawOrderBookSubscriptionCallbackStubImpl(IEikonBus bus,
            CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices,
            string stubId,
            IRawOrderBookSubscriptionCallback implementation, bool isImplementationOwner)
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRawOrderBookSubscriptionCallback", false)
        {
            this.implementation = implementation;
            this.isImplementationOwner = isImplementationOwner;
            AddMethod("OnImage", ProxyStubOptions.RequiresIPCInitialization,
                new System.Action<byte[]>(OnOnImageRequestReceived));
            AddMethod("OnUpdate", ProxyStubOptions.RequiresIPCInitialization,
                new System.Action<byte[]>(OnOnUpdateRequestReceived));
            AddMethod("OnStatus", ProxyStubOptions.RequiresIPCInitialization,
                new System.Action<byte[]>(OnOnStatusRequestReceived));
        }

        /// <summary>
        /// Forwards with isImplementationOwner false, so the stub never disposes the
        /// implementation.
        /// </summary>
        public RawOrderBookSubscriptionCallbackStubImpl(IEikonBus bus,
            CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices,
            string stubId,
            IRawOrderBookSubscriptionCallback implementation)
            : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
        {
        }

        private void OnOnImageRequestReceived(byte[] request)
        {
            // Not covered by the try, so what it throws propagates to the caller.
            this.ThrowIfDisposed();

            try
            {
                IRawOrderBookSubscriptionCallback_OnImage_Request requestObject = GetDtoFromBytes<IRawOrderBookSubscriptionCallback_OnImage_Request>(request);
                var responseDto = new BaseDTO();
                responseDto.CallId = requestObject.CallId;
                // summary, bidSideRecords and askSideRecords are converted the same way, in that
                // argument order. A null list becomes an empty array, and a null element stays
                // null at its index. For example, a null summary with bids [b1, null] gives an
                // empty summary array and a bid array [b1 converted, null].
                implementation.OnImage(requestObject.subscriptionId, requestObject.summary == null ? Enumerable.Empty<RawOrderBookRecordDTO>().Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray() : requestObject.summary.Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray(), requestObject.bidSideRecords == null ? Enumerable.Empty<RawOrderBookRecordDTO>().Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray() : requestObject.bidSideRecords.Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray(), requestObject.askSideRecords == null ? Enumerable.Empty<RawOrderBookRecordDTO>().Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray() : requestObject.askSideRecords.Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray());
            }
            catch (Exception exception)
            {
                // Any exception here is logged and swallowed; the handler returns normally.
                Logger.Error(m => m("A fatal error occured while processing OnImage request."), exception);
            }
        }

        private void OnOnUpdateRequestReceived(byte[] request)
        {
            this.ThrowIfDisposed();

            try
            {
                IRawOrderBookSubscriptionCallback_OnUpdate_Request requestObject = GetDtoFromBytes<IRawOrderBookSubscriptionCallback_OnUpdate_Request>(request);
                var responseDto = new BaseDTO();
                responseDto.CallId = requestObject.CallId;
                // Passes five arrays in this order: summary, bid records, bid key updates, ask
                // records, ask key updates. The record lists convert to RawOrderBookRecord and the
                // added/removed lists to RawOrderBookKeyUpdate. Each null list becomes an empty
                // array, and null elements stay null.
                implementation.OnUpdate(requestObject.subscriptionId, requestObject.summary == null ? Enumerable.Empty<RawOrderBookRecordDTO>().Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray() : requestObject.summary.Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray(), requestObject.bidSideRecords == null ? Enumerable.Empty<RawOrderBookRecordDTO>().Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray() : requestObject.bidSideRecords.Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray(), requestObject.addedRemovedBidItems == null ? Enumerable.Empty<RawOrderBookKeyUpdateDTO>().Select(x => x == null ? (RawOrderBookKeyUpdate)null : x.ConvertToAPIObject()).ToArray() : requestObject.addedRemovedBidItems.Select(x => x == null ? (RawOrderBookKeyUpdate)null : x.ConvertToAPIObject()).ToArray(), requestObject.askSideRecords == null ? Enumerable.Empty<RawOrderBookRecordDTO>().Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray() : requestObject.askSideRecords.Select(x => x == null ? (RawOrderBookRecord)null : x.ConvertToAPIObject()).ToArray(), requestObject.addedRemovedAskItems == null ? Enumerable.Empty<RawOrderBookKeyUpdateDTO>().Select(x => x == null ? (RawOrderBookKeyUpdate)null : x.ConvertToAPIObject()).ToArray() : requestObject.addedRemovedAskItems.Select(x => x == null ? (RawOrderBookKeyUpdate)null : x.ConvertToAPIObject()).ToArray());
            }
            catch (Exception exception)
            {
                Logger.Error(m => m("A fatal error occured while processing OnUpdate request."), exception);
            }
        }

        private void OnOnStatusRequestReceived(byte[] request)
        {
            this.ThrowIfDisposed();

            try
            {
                IRawOrderBookSubscriptionCallback_OnStatus_Request requestObject = GetDtoFromBytes<IRawOrderBookSubscriptionCallback_OnStatus_Request>(request);
                var responseDto = new BaseDTO();
                responseDto.CallId = requestObject.CallId;
                // item and statusCode are passed through as decoded; nothing is converted here.
                implementation.OnStatus(requestObject.subscriptionId, requestObject.item, requestObject.statusCode);
            }
            catch (Exception exception)
            {
                Logger.Error(m => m("A fatal error occured while processing OnStatus request."), exception);
            }
        }

        /// <summary>
        /// Gives the stub id for an implementation. It creates a non-owning stub and a map entry on
        /// first sight, or increments the usage count of the existing id.
        /// </summary>
        internal static string GetStubIdForImplementation(IRawOrderBookSubscriptionCallback implementation,
            IEikonBus bus,
            CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, IStubManager stubServices)
        {
            string stubId;
            bool implAdded = RawOrderBookSubscriptionCallbackStubImpl.ImplementationToStubIdMap.TryGetValue(implementation, out stubId);
            if (!implAdded)
            {
                stubId = StubBase.GenerateUniqueStubId("IRawOrderBookSubscriptionCallback");
                // The cast needs stubServices to also implement the Stubs IRemotingServices
                // interface, or it throws InvalidCastException.
                new RawOrderBookSubscriptionCallbackStubImpl(bus, remoteCoreProxy, (CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices)stubServices,
                    stubId, implementation);
                // TryAdd returns false if the same implementation was recorded concurrently. Then
                // only an error is logged, and this call still returns its own new id.
                bool added = RawOrderBookSubscriptionCallbackStubImpl.ImplementationToStubIdMap.TryAdd(implementation, stubId);
                if (!added)
                    Logger.Error(m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
            }
            else
            {
                // Repeat request for a known implementation: count it and return the stored id.
                stubServices.IncrementStubUsageCount(stubId);
            }

            return stubId;
        }

        /// <summary>
        /// With disposing true, removes the map entry, disposes the implementation if this stub
        /// owns it and it is IDisposable, and clears the field. base.Dispose is called in every
        /// case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                string temp;
                RawOrderBookSubscriptionCallbackStubImpl.ImplementationToStubIdMap.TryRemove(this.implementation, out temp);

                if (this.isImplementationOwner)
                {
                    var disposable = implementation as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }

                implementation = null;
            }
            base.Dispose(disposing);
        }
    }

}
