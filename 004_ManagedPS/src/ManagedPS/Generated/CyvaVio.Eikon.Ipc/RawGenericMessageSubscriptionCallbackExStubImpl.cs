using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Collections.Concurrent;
using ProtoBuf;
using Common.Logging;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using CyvaVio.Eikon.Ipc.Infra.Stubs;
using CyvaVio.Eikon.Ipc.ManagedInfra;

namespace CyvaVio.Eikon.Ipc.Stubs {
    /* This file was generated. Do not edit. */
    /// <summary>
    /// This class is a default stub class to be used with the IEikonBus in Eikon
    /// </summary>
    public class RawGenericMessageSubscriptionCallbackExStubImpl : StubBase {

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        // Note: this map is used to keep track of already created stub objects per implementation and reuse it.
        internal static readonly ConcurrentDictionary<IRawGenericMessageSubscriptionCallbackEx, string> ImplementationToStubIdMap = new ConcurrentDictionary<IRawGenericMessageSubscriptionCallbackEx, string>();
        private IRawGenericMessageSubscriptionCallbackEx implementation;
        private readonly bool isImplementationOwner;

        /// <param name="bus">IEikonBus instance which client uses to communicate</param> 
        /// <param name="remoteCoreProxy">IRemotingServices instance used internally</param> 
        /// <param name="stubServices">IRemotingServices instance used internally</param> 
        /// <param name="stubId">Stubid for the Stub</param>
        /// <param name="implementation">IRawGenericMessageSubscriptionCallbackEx instance which will provide implementation for methods in Stub</param>
        /// <param name="isImplementationOwner">Indicates to Stub whether to dispose the 'implementation' instance. When a client just registers an existing 
        /// instance to account for subsequent calls, this tells the stub whether to dispose the instance or not</param>
        public RawGenericMessageSubscriptionCallbackExStubImpl(IEikonBus bus, Infra.IRemotingServices remoteCoreProxy, 
            Infra.Stubs.IRemotingServices stubServices, string stubId, IRawGenericMessageSubscriptionCallbackEx implementation, 
            bool isImplementationOwner) 
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRawGenericMessageSubscriptionCallbackEx", false)
        {
            this.implementation = implementation;
            this.isImplementationOwner = isImplementationOwner;

            // The base class AddMethod puts the passed handler function into a list 
            // at the index [ProcIndex], therefore, the passed handlers must be in exact same ordinal positions
            this.AddMethod("OnImage", ProxyStubOptions.OnewayMethod, OnOnImageRequestReceived);
            this.AddMethod("OnUpdate", ProxyStubOptions.OnewayMethod, OnOnUpdateRequestReceived);
            this.AddMethod("OnStatus", ProxyStubOptions.OnewayMethod, OnOnStatusRequestReceived);
            this.AddMethod("OnGenericMessage", ProxyStubOptions.OnewayMethod, OnOnGenericMessageRequestReceived);
            this.AddMethod("OnGenericMessageError", ProxyStubOptions.OnewayMethod, OnOnGenericMessageErrorRequestReceived);
        }

        /// <param name="bus">IEikonBus instance which client uses to communicate</param> 
        /// <param name="remoteCoreProxy">IRemotingServices instance used internally</param> 
        /// <param name="stubServices">IRemotingServices instance used internally</param> 
        /// <param name="stubId">Stubid for the Stub</param>
        /// <param name="implementation">IRawGenericMessageSubscriptionCallbackEx instance which will provide implementation for methods in Stub</param>
        public RawGenericMessageSubscriptionCallbackExStubImpl(IEikonBus bus, 
            Infra.IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, 
            string stubId, IRawGenericMessageSubscriptionCallbackEx implementation)
            : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false) { }

        /// <summary>
        /// This is an internal implementation for invoking implementation for method OnImage
        /// </summary>
        /// <param name="request">Serialized request from proxy in byte array </param>
        private void OnOnImageRequestReceived(byte[] request) {
            base.ThrowIfDisposed();
            try {
                var dto = this.GetDtoFromBytes<IRawGenericMessageSubscriptionCallbackEx_OnImage_Request>(request);
                BaseDTO response = new BaseDTO() { CallId = dto.CallId };
                implementation.OnImage(dto.subscriptionId, (dto.records ?? Enumerable.Empty<RawRealtimeRecordDTO>()).Select(dto1 => { return (dto1 == null) ? null : dto1.ConvertToAPIObject(); }).ToArray());
            } catch (Exception exception) {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnImage request."), exception);
            }
        }

        /// <summary>
        /// This is an internal implementation for invoking implementation for method OnUpdate
        /// </summary>
        /// <param name="request">Serialized request from proxy in byte array </param>
        private void OnOnUpdateRequestReceived(byte[] request) {
            base.ThrowIfDisposed();
            try {
                var dto = this.GetDtoFromBytes<IRawGenericMessageSubscriptionCallbackEx_OnUpdate_Request>(request);
                BaseDTO response = new BaseDTO() { CallId = dto.CallId };
                implementation.OnUpdate(dto.subscriptionId, (dto.records ?? Enumerable.Empty<RawRealtimeRecordDTO>()).Select(dto1 => { return (dto1 == null) ? null : dto1.ConvertToAPIObject(); }).ToArray());
            } catch (Exception exception) {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnUpdate request."), exception);
            }
        }

        /// <summary>
        /// This is an internal implementation for invoking implementation for method OnStatus
        /// </summary>
        /// <param name="request">Serialized request from proxy in byte array </param>
        private void OnOnStatusRequestReceived(byte[] request) {
            base.ThrowIfDisposed();
            try {
                var dto = this.GetDtoFromBytes<IRawGenericMessageSubscriptionCallbackEx_OnStatus_Request>(request);
                BaseDTO response = new BaseDTO() { CallId = dto.CallId };
                implementation.OnStatus(dto.subscriptionId, dto.itemStatus == null ? null : dto.itemStatus.ConvertToAPIObject());
            } catch (Exception exception) {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnStatus request."), exception);
            }
        }

        /// <summary>
        /// This is an internal implementation for invoking implementation for method OnGenericMessage
        /// </summary>
        /// <param name="request">Serialized request from proxy in byte array </param>
        private void OnOnGenericMessageRequestReceived(byte[] request) {
            base.ThrowIfDisposed();
            try {
                var dto = this.GetDtoFromBytes<IRawGenericMessageSubscriptionCallbackEx_OnGenericMessage_Request>(request);
                BaseDTO response = new BaseDTO() { CallId = dto.CallId };
                implementation.OnGenericMessage(dto.subscriptionId, (dto.messages ?? Enumerable.Empty<RawGenericMessageDTO>()).Select(dto1 => { return (dto1 == null) ? null : dto1.ConvertToAPIObject(); }).ToArray());
            } catch (Exception exception) {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnGenericMessage request."), exception);
            }
        }

        /// <summary>
        /// This is an internal implementation for invoking implementation for method OnGenericMessageError
        /// </summary>
        /// <param name="request">Serialized request from proxy in byte array </param>
        private void OnOnGenericMessageErrorRequestReceived(byte[] request) {
            base.ThrowIfDisposed();
            try {
                var dto = this.GetDtoFromBytes<IRawGenericMessageSubscriptionCallbackEx_OnGenericMessageError_Request>(request);
                BaseDTO response = new BaseDTO() { CallId = dto.CallId };
                implementation.OnGenericMessageError(dto.subscriptionId, dto.errorCode, dto.errorMessage);
            } catch (Exception exception) {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnGenericMessageError request."), exception);
            }
        }

        internal static string GetStubIdForImplementation(IRawGenericMessageSubscriptionCallbackEx implementation,
            IEikonBus bus, Infra.IRemotingServices remoteCoreProxy, IStubManager stubServices) {
            string stubID;
            bool found = ImplementationToStubIdMap.TryGetValue(implementation, out stubID);
            if (!found) {
                stubID = StubBase.GenerateUniqueStubId("IRawGenericMessageSubscriptionCallbackEx");

                new RawGenericMessageSubscriptionCallbackExStubImpl(bus, remoteCoreProxy, (Infra.Stubs.IRemotingServices)stubServices, stubID, implementation);

                var result = ImplementationToStubIdMap.TryAdd(implementation, stubID);
                if (!result) {
                    Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
                }
            } else {
                stubServices.IncrementStubUsageCount(stubID);
            }
            return stubID;
        }

        /// <summary>
        /// Disposes the stub object
        /// </summary>
        /// <param name="disposing">Indicates whether from managed call - dispose() or from destructor</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                string stubID;
                ImplementationToStubIdMap.TryRemove(implementation, out stubID);

                if (isImplementationOwner) {
                    var disposable = implementation as IDisposable;
                    if (disposable != null) {
                        disposable.Dispose();
                    }
                }
                implementation = null;
            }
            base.Dispose(disposing);
        }

    /* This file was generated. Do not edit. */
    }

}
