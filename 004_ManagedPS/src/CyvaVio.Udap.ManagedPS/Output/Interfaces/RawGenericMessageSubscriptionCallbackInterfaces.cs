/*
 * Wraps an IRawGenericMessageSubscriptionCallback implementation in a stub that takes each
 * callback as a byte array. The constructor registers five handlers with the base class through
 * AddMethod. Each handler decodes its bytes into a typed request, converts DTO fields to API
 * objects where needed, and calls the matching method on the wrapped implementation.
 * GetStubIdForImplementation keeps one stub id per implementation object in a static map: it
 * creates a stub the first time and raises the usage count after that. Dispose removes the map
 * entry, so the next lookup for that object creates a fresh stub.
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
    public class RawGenericMessageSubscriptionCallbackStubImpl : StubBase
    {
        /// <summary>
        /// The callback target. Dispose sets it to null; each handler calls ThrowIfDisposed before
        /// touching it.
        /// </summary>
        IRawGenericMessageSubscriptionCallback implementation;
        /// <summary>
        /// True only when the six-argument constructor is given true. The shorter constructor,
        /// which GetStubIdForImplementation uses, passes false, so those stubs never dispose their
        /// implementation.
        /// </summary>
        readonly bool isImplementationOwner;
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so every stub of this class shares it. Keys are implementation objects, compared
        /// with the default equality comparer for the key type, and values are stub ids.
        /// GetStubIdForImplementation fills it and Dispose empties it per key.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IRawGenericMessageSubscriptionCallback, string> ImplementationToStubIdMap
            = new System.Collections.Concurrent.ConcurrentDictionary<IRawGenericMessageSubscriptionCallback, string>();

        /// <summary>
        /// Stores the target and ownership flag, then pairs each callback name with its handler
        /// below, all registered with RequiresIPCInitialization.
        /// </summary>
        public RawGenericMessageSubscriptionCallbackStubImpl(IEikonBus bus,
            CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices,
            string stubId,
            IRawGenericMessageSubscriptionCallback implementation, bool isImplementationOwner)
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRawGenericMessageSubscriptionCallback", false)
        {
            this.implementation = implementation;
            this.isImplementationOwner = isImplementationOwner;
            AddMethod("OnImage", ProxyStubOptions.RequiresIPCInitialization,
                new System.Action<byte[]>(OnOnImageRequestReceived));
            AddMethod("OnUpdate", ProxyStubOptions.RequiresIPCInitialization,
                new System.Action<byte[]>(OnOnUpdateRequestReceived));
            AddMethod("OnStatus", ProxyStubOptions.RequiresIPCInitialization,
                new System.Action<byte[]>(OnOnStatusRequestReceived));
            AddMethod("OnGenericMessage", ProxyStubOptions.RequiresIPCInitialization,
                new System.Action<byte[]>(OnOnGenericMessageRequestReceived));
            AddMethod("OnGenericMessageError", ProxyStubOptions.RequiresIPCInitialization,
                new System.Action<byte[]>(OnOnGenericMessageErrorRequestReceived));
        }

        /// <summary>
        /// Non-owning form: forwards with isImplementationOwner set to false.
        /// </summary>
        public RawGenericMessageSubscriptionCallbackStubImpl(IEikonBus bus,
            CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices,
            string stubId,
            IRawGenericMessageSubscriptionCallback implementation)
            : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
        {
        }

        private void OnOnImageRequestReceived(byte[] request)
        {
            // Sits outside the try block, so anything it throws reaches the caller instead of
            // being logged below.
            this.ThrowIfDisposed();

            try
            {
                // Decodes the raw bytes into the typed OnImage request; a decode failure goes to
                // the catch below.
                IRawGenericMessageSubscriptionCallback_OnImage_Request requestObject = GetDtoFromBytes<IRawGenericMessageSubscriptionCallback_OnImage_Request>(request);
                var responseDto = new BaseDTO();
                responseDto.CallId = requestObject.CallId;
                // A null records list becomes an empty array, so the implementation never receives
                // a null array. Null elements stay null in place: records [a, null] gives the
                // two-element array [a converted, null].
                implementation.OnImage(requestObject.subscriptionId, requestObject.records == null ? Enumerable.Empty<RawRealtimeRecordDTO>().Select(x => x == null ? (RawRealtimeRecord)null : x.ConvertToAPIObject()).ToArray() : requestObject.records.Select(x => x == null ? (RawRealtimeRecord)null : x.ConvertToAPIObject()).ToArray());
            }
            catch (Exception exception)
            {
                // Every exception from decoding, conversion or the implementation is logged and
                // swallowed, so the handler still returns normally.
                Logger.Error(m => m("A fatal error occured while processing OnImage request."), exception);
            }
        }

        private void OnOnUpdateRequestReceived(byte[] request)
        {
            this.ThrowIfDisposed();

            try
            {
                IRawGenericMessageSubscriptionCallback_OnUpdate_Request requestObject = GetDtoFromBytes<IRawGenericMessageSubscriptionCallback_OnUpdate_Request>(request);
                var responseDto = new BaseDTO();
                responseDto.CallId = requestObject.CallId;
                // Same record conversion as OnImage: a missing list gives an empty array and null
                // entries stay null.
                implementation.OnUpdate(requestObject.subscriptionId, requestObject.records == null ? Enumerable.Empty<RawRealtimeRecordDTO>().Select(x => x == null ? (RawRealtimeRecord)null : x.ConvertToAPIObject()).ToArray() : requestObject.records.Select(x => x == null ? (RawRealtimeRecord)null : x.ConvertToAPIObject()).ToArray());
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
                IRawGenericMessageSubscriptionCallback_OnStatus_Request requestObject = GetDtoFromBytes<IRawGenericMessageSubscriptionCallback_OnStatus_Request>(request);
                var responseDto = new BaseDTO();
                responseDto.CallId = requestObject.CallId;
                // A null itemStatus is passed on as null instead of being converted.
                implementation.OnStatus(requestObject.subscriptionId, (requestObject.itemStatus == null ? null : requestObject.itemStatus.ConvertToAPIObject()));
            }
            catch (Exception exception)
            {
                Logger.Error(m => m("A fatal error occured while processing OnStatus request."), exception);
            }
        }

        private void OnOnGenericMessageRequestReceived(byte[] request)
        {
            this.ThrowIfDisposed();

            try
            {
                IRawGenericMessageSubscriptionCallback_OnGenericMessage_Request requestObject = GetDtoFromBytes<IRawGenericMessageSubscriptionCallback_OnGenericMessage_Request>(request);
                var responseDto = new BaseDTO();
                responseDto.CallId = requestObject.CallId;
                // messageName and message are passed through as decoded, with no conversion.
                implementation.OnGenericMessage(requestObject.subscriptionId, requestObject.messageName, requestObject.message);
            }
            catch (Exception exception)
            {
                Logger.Error(m => m("A fatal error occured while processing OnGenericMessage request."), exception);
            }
        }

        private void OnOnGenericMessageErrorRequestReceived(byte[] request)
        {
            this.ThrowIfDisposed();

            try
            {
                IRawGenericMessageSubscriptionCallback_OnGenericMessageError_Request requestObject = GetDtoFromBytes<IRawGenericMessageSubscriptionCallback_OnGenericMessageError_Request>(request);
                var responseDto = new BaseDTO();
                responseDto.CallId = requestObject.CallId;
                // errorCode and errorMessage go to the implementation exactly as decoded.
                implementation.OnGenericMessageError(requestObject.subscriptionId, requestObject.errorCode, requestObject.errorMessage);
            }
            catch (Exception exception)
            {
                Logger.Error(m => m("A fatal error occured while processing OnGenericMessageError request."), exception);
            }
        }

        /// <summary>
        /// Returns the stub id for an implementation. The first call for an object generates an id,
        /// builds a stub and records the pair. Later calls for the same object reuse the id and
        /// raise its usage count instead of building a second stub.
        /// </summary>
        internal static string GetStubIdForImplementation(IRawGenericMessageSubscriptionCallback implementation,
            IEikonBus bus,
            CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, IStubManager stubServices)
        {
            string stubId;
            bool implAdded = RawGenericMessageSubscriptionCallbackStubImpl.ImplementationToStubIdMap.TryGetValue(implementation, out stubId);
            if (!implAdded)
            {
                stubId = StubBase.GenerateUniqueStubId("IRawGenericMessageSubscriptionCallback");
                // stubServices must also implement the Stubs IRemotingServices interface, or this
                // cast throws InvalidCastException. The non-owning constructor is used, so
                // disposing this stub leaves the implementation alone.
                new RawGenericMessageSubscriptionCallbackStubImpl(bus, remoteCoreProxy, (CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices)stubServices,
                    stubId, implementation);
                // If another thread recorded the same implementation after the lookup above,
                // TryAdd returns false. In that case only an error is logged, and the id generated
                // here is still returned.
                bool added = RawGenericMessageSubscriptionCallbackStubImpl.ImplementationToStubIdMap.TryAdd(implementation, stubId);
                if (!added)
                    Logger.Error(m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
            }
            else
            {
                // Known implementation: the existing id is returned and its usage count is raised
                // for this extra caller.
                stubServices.IncrementStubUsageCount(stubId);
            }

            return stubId;
        }

        /// <summary>
        /// When disposing is true, removes the map entry, disposes the implementation only if this
        /// stub owns it and it implements IDisposable, then clears the reference. base.Dispose runs
        /// whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                string temp;
                RawGenericMessageSubscriptionCallbackStubImpl.ImplementationToStubIdMap.TryRemove(this.implementation, out temp);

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
