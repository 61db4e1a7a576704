/*
 * Exposes a local IRawRealtimeSubscriptionCallbackEx object to remote callers over the bus. The
 * constructor binds three two-way method names to handlers. Each handler deserializes the incoming
 * bytes into a request DTO, converts its record or status DTOs to API objects and calls the
 * matching method on the wrapped object. GetStubIdForImplementation uses a static map shared by
 * all instances to keep one stub id per wrapped object: it creates the stub on first use and
 * raises its usage count on later requests. Dispose removes that map entry again.
 */
namespace CyvaVio.Eikon.Ipc.Stubs
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Common.Logging;
    using CyvaVio.Eikon.Ipc;
    using CyvaVio.Eikon.Ipc.Callbacks;
    using CyvaVio.Eikon.Ipc.Events;
    using CyvaVio.Eikon.Ipc.Infra;
    using CyvaVio.Eikon.Ipc.Infra.API;
    using CyvaVio.Eikon.Ipc.Infra.Callbacks;
    using CyvaVio.Eikon.Ipc.Infra.Events;
    using CyvaVio.Eikon.Ipc.Infra.Stubs;
    using CyvaVio.Eikon.Ipc.ManagedInfra;
    using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
    using CyvaVio.Udap.Ipc.Managed.Infrastructure;
    using CyvaVio.Udap.Ipc.Managed.Shared;
    
    public class RawRealtimeSubscriptionCallbackExStubImpl : StubBase
    {
        #region private members
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared across all instances and threads and keyed by the wrapped object itself, so one
        /// callback object maps to a single stub id until the stub that registered it is disposed.
        /// </summary>
        internal static readonly ConcurrentDictionary<IRawRealtimeSubscriptionCallbackEx, string> ImplementationToStubIdMap = new ConcurrentDictionary<IRawRealtimeSubscriptionCallbackEx, string>();
        private IRawRealtimeSubscriptionCallbackEx implementation;
        /// <summary>
        /// When true, Dispose also disposes the wrapped object; stubs created by
        /// GetStubIdForImplementation go through the shorter constructor, so for them it is false.
        /// </summary>
        private readonly bool isImplementationOwner = false;
        #endregion 
        
        #region public methods 
        public RawRealtimeSubscriptionCallbackExStubImpl(IEikonBus bus, Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, IRawRealtimeSubscriptionCallbackEx implementation, bool isImplementationOwner)
                    : base(bus, remoteCoreProxy, stubServices, stubId, "IRawRealtimeSubscriptionCallbackEx", false)
        {
            this.implementation = implementation;
            this.isImplementationOwner = isImplementationOwner;
            // Each name is bound to the handler that deserializes that method's request DTO, and
            // all three are registered as two-way.
            this.AddMethod("OnImage", ProxyStubOptions.TwoWay, this.OnOnImageRequestReceived);
            this.AddMethod("OnUpdate", ProxyStubOptions.TwoWay, this.OnOnUpdateRequestReceived);
            this.AddMethod("OnStatusEx", ProxyStubOptions.TwoWay, this.OnOnStatusExRequestReceived);
        }
        
        /// <summary>
        /// Non-owning overload: the wrapped object's lifetime stays with whoever created it.
        /// </summary>
        public RawRealtimeSubscriptionCallbackExStubImpl(IEikonBus bus, Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, IRawRealtimeSubscriptionCallbackEx implementation)
                    : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
        {
        }
        #endregion 
        
        #region callback handler
        private void OnOnImageRequestReceived(byte[] request)
        {
            // Runs before the try block, so a call arriving on a disposed stub throws out of the
            // handler instead of being logged and swallowed below.
            this.ThrowIfDisposed();
            try
            {
                var dtoRequest = this.GetDtoFromBytes<IRawRealtimeSubscriptionCallbackEx_OnImage_Request>(request);
                var responseDTO = new BaseDTO { CallId = dtoRequest.CallId};
                // A null records array becomes a zero-length array and null entries stay null:
                // records [a, null] reach the callback as [converted a, null], and null records
                // reach it as an empty array.
                this.implementation.OnImage(dtoRequest.subscriptionId, (dtoRequest.records ?? Enumerable.Empty<RawRealtimeRecordDTO>()).Select(dto => { return dto != null ? dto.ConvertToAPIObject() : null; }).ToArray());
            }
            catch (Exception ex)
            {
                // Any failure in deserializing, converting or inside the callback is logged and
                // swallowed, so no exception propagates back out of the handler.
                Logger.Error(CultureInfo.InvariantCulture, i => i("A fatal error occured while processing OnImage request."), ex);
            }
        }
        
        private void OnOnUpdateRequestReceived(byte[] request)
        {
            this.ThrowIfDisposed();
            try
            {
                var dtoRequest = this.GetDtoFromBytes<IRawRealtimeSubscriptionCallbackEx_OnUpdate_Request>(request);
                var responseDTO = new BaseDTO { CallId = dtoRequest.CallId};
                this.implementation.OnUpdate(dtoRequest.subscriptionId, (dtoRequest.records ?? Enumerable.Empty<RawRealtimeRecordDTO>()).Select(dto => { return dto != null ? dto.ConvertToAPIObject() : null; }).ToArray());
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, i => i("A fatal error occured while processing OnUpdate request."), ex);
            }
        }
        
        private void OnOnStatusExRequestReceived(byte[] request)
        {
            this.ThrowIfDisposed();
            try
            {
                var dtoRequest = this.GetDtoFromBytes<IRawRealtimeSubscriptionCallbackEx_OnStatusEx_Request>(request);
                var responseDTO = new BaseDTO { CallId = dtoRequest.CallId};
                // Same conversion as OnImage, but over itemStatuses, so a null list reaches
                // OnStatusEx as an empty array.
                this.implementation.OnStatusEx(dtoRequest.subscriptionId, (dtoRequest.itemStatuses ?? Enumerable.Empty<RawRealtimeStatusDTO>()).Select(dto => { return dto != null ? dto.ConvertToAPIObject() : null; }).ToArray());
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, i => i("A fatal error occured while processing OnStatusEx request."), ex);
            }
        }
        #endregion 
        
        #region handler registry 
        /// <summary>
        /// Returns the id under which the wrapped object is reachable remotely, creating and
        /// registering a stub only on the first request for that object.
        /// </summary>
        internal static string GetStubIdForImplementation(IRawRealtimeSubscriptionCallbackEx implementation, IEikonBus bus, Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, IStubManager stubServices)
        {
            var stubId = default(string);
            var stubIdFound = ImplementationToStubIdMap.TryGetValue(implementation, out stubId);
            if (!stubIdFound)
            {
                // First request for this object: the new stub binds its handlers in its
                // constructor, and the id is recorded so later requests reuse it.
                stubId = StubBase.GenerateUniqueStubId("IRawRealtimeSubscriptionCallbackEx");
                var stub = new RawRealtimeSubscriptionCallbackExStubImpl(bus, remoteCoreProxy, (Eikon.Ipc.Infra.Stubs.IRemotingServices)stubServices, stubId, implementation);
                // TryAdd fails only if another thread added the same object after the lookup
                // above; the error is logged and the freshly generated id is still returned.
                var success = ImplementationToStubIdMap.TryAdd(implementation, stubId);
                if (!success)
                {
                    RawRealtimeSubscriptionCallbackExStubImpl.Logger.Error(CultureInfo.InvariantCulture, i => i("A fatal error occured while adding in ImplementationToStubIdMap"));
                }
            }
            else
            {
                // Repeat request: no second stub is built; the existing one just gets another
                // usage count.
                stubServices.IncrementStubUsageCount(stubId);
            }
            
            return stubId;
        }
        #endregion 
        
        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                string foundStubId;
                // Dropping the entry means a later GetStubIdForImplementation call for the same
                // object builds a fresh stub instead of returning this disposed one's id.
                ImplementationToStubIdMap.TryRemove(this.implementation, out foundStubId);
                if (this.isImplementationOwner)
                {
                    IDisposable disposable = this.implementation as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                // Releases the reference whether or not this stub owned the object.
                this.implementation = null;
            }
            
            base.Dispose(disposing);
        }
        #endregion
    }
}
