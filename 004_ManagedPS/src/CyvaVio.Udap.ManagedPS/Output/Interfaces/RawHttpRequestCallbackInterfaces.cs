/*
 * Lets an IRawHttpRequestCallback implementation receive its single callback, OnResponseReceived,
 * as a byte array. The handler decodes the bytes, converts the payload DTO and calls the
 * implementation. A static map ties each implementation object to one stub id:
 * GetStubIdForImplementation creates the stub once and counts later uses, and Dispose clears the
 * entry.
 */
using System;
using System.Collections.Generic;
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
    public class RawHttpRequestCallbackStubImpl : StubBase
    {
        /// <summary>
        /// Target of the callback; cleared by Dispose.
        /// </summary>
        IRawHttpRequestCallback implementation;
        /// <summary>
        /// Set only through the six-argument constructor; stubs built by GetStubIdForImplementation
        /// get false.
        /// </summary>
        readonly bool isImplementationOwner;
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared by all stubs of this class, with one id per implementation object.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IRawHttpRequestCallback, string> ImplementationToStubIdMap
            = new System.Collections.Concurrent.ConcurrentDictionary<IRawHttpRequestCallback, string>();

        /// <summary>
        /// Registers the one handler under "OnResponseReceived" after storing the target and the
        /// ownership flag.
        /// </summary>
        public RawHttpRequestCallbackStubImpl(IEikonBus bus,
            CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices,
            string stubId,
            IRawHttpRequestCallback implementation, bool isImplementationOwner)
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRawHttpRequestCallback", false)
        {
            this.implementation = implementation;
            this.isImplementationOwner = isImplementationOwner;
            AddMethod("OnResponseReceived", ProxyStubOptions.RequiresIPCInitialization,
                new System.Action<byte[]>(OnOnResponseReceivedRequestReceived));
        }

        public RawHttpRequestCallbackStubImpl(IEikonBus bus,
            CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices,
            string stubId,
            IRawHttpRequestCallback implementation)
            : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
        {
        }

        private void OnOnResponseReceivedRequestReceived(byte[] request)
        {
            // Outside the try, so its exception is not caught by the logging below.
            this.ThrowIfDisposed();

            try
            {
                IRawHttpRequestCallback_OnResponseReceived_Request requestObject = GetDtoFromBytes<IRawHttpRequestCallback_OnResponseReceived_Request>(request);
                var responseDto = new BaseDTO();
                responseDto.CallId = requestObject.CallId;
                // A null responsePayload reaches the implementation as null; otherwise it is
                // converted to the API object first.
                implementation.OnResponseReceived((requestObject.responsePayload == null ? null : requestObject.responsePayload.ConvertToAPIObject()));
            }
            catch (Exception exception)
            {
                // Failures in decoding, conversion or the callback are logged and not rethrown.
                Logger.Error(m => m("A fatal error occured while processing OnResponseReceived request."), exception);
            }
        }

        /// <summary>
        /// Looks up the implementation's stub id. If it is absent, builds a non-owning stub under a
        /// newly generated id and records the pair. If it is present, increments that stub's usage
        /// count and returns the stored id.
        /// </summary>
        internal static string GetStubIdForImplementation(IRawHttpRequestCallback implementation,
            IEikonBus bus,
            CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, IStubManager stubServices)
        {
            string stubId;
            bool implAdded = RawHttpRequestCallbackStubImpl.ImplementationToStubIdMap.TryGetValue(implementation, out stubId);
            if (!implAdded)
            {
                stubId = StubBase.GenerateUniqueStubId("IRawHttpRequestCallback");
                // Requires stubServices to also be a Stubs IRemotingServices; otherwise the cast
                // throws.
                new RawHttpRequestCallbackStubImpl(bus, remoteCoreProxy, (CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices)stubServices,
                    stubId, implementation);
                bool added = RawHttpRequestCallbackStubImpl.ImplementationToStubIdMap.TryAdd(implementation, stubId);
                if (!added)
                    Logger.Error(m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
            }
            else
            {
                stubServices.IncrementStubUsageCount(stubId);
            }

            return stubId;
        }

        /// <summary>
        /// On disposing, drops the map entry first so a new lookup builds a new stub, then disposes
        /// an owned IDisposable implementation and nulls the reference before base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                string temp;
                RawHttpRequestCallbackStubImpl.ImplementationToStubIdMap.TryRemove(this.implementation, out temp);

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
