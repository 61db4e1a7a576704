/*
 * Receives notifications for a raw chain subscription as serialized requests and forwards them to
 * a local callback object. The constructor registers four handlers. Each handler decodes its
 * request, converts enum and array arguments, and calls the matching method on the implementation.
 * None of these handlers calls PostDto, so nothing is sent back. Export and cleanup follow the
 * service stubs: a static map keeps one stub id per callback object, reuse raises a usage count,
 * and Dispose drops the map entry. An owning stub also disposes the callback.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Common.Logging;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.ManagedInfra;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using CyvaVio.Udap.Ipc.Managed.Common.Converters;

namespace CyvaVio.Eikon.Ipc.Stubs
{
    using DTOs;

    /// <summary>
    /// Stub implementation for RawChainSubscriptionCallbackStubImpl
    /// </summary>
    public class RawChainSubscriptionCallbackStubImpl : StubBase
    {
        /// <summary>
        /// Only the six-argument constructor can set this to true. When it is true, Dispose also
        /// disposes the callback if it is IDisposable.
        /// </summary>
        private readonly bool isImplementationOwner;
        private IRawChainSubscriptionCallback implementation;

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This process-wide map from callback object to stub id is separate from the service
        /// stubs' maps. GetStubIdForImplementation fills it, and Dispose removes one entry at a
        /// time.
        /// </summary>
        internal static readonly ConcurrentDictionary<IRawChainSubscriptionCallback, string> ImplementationToStubIdMap = 
            new ConcurrentDictionary<IRawChainSubscriptionCallback, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RawChainSubscriptionCallbackStubImpl" /> class.
        /// </summary>
        public RawChainSubscriptionCallbackStubImpl(IEikonBus bus, IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, string stubId, IRawChainSubscriptionCallback implementation, bool isImplementationOwner) 
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRawChainSubscriptionCallback", false)
        {
            this.implementation = implementation;
            this.isImplementationOwner = isImplementationOwner;

            // There are no IndexOf_ constants here because no handler posts a reply.
            base.AddMethod("OnComplete", ProxyStubOptions.Opt0, OnOnCompleteRequestReceived);
            base.AddMethod("OnUpdate", ProxyStubOptions.Opt0, OnOnUpdateRequestReceived);
            base.AddMethod("OnStatus", ProxyStubOptions.Opt0, OnOnStatusRequestReceived);
            base.AddMethod("OnError", ProxyStubOptions.Opt0, OnOnErrorRequestReceived);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RawChainSubscriptionCallbackStubImpl" /> class.
        /// </summary>
        public RawChainSubscriptionCallbackStubImpl(IEikonBus bus, IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, string stubId, IRawChainSubscriptionCallback implementation) 
            : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
        { }

        private void OnOnCompleteRequestReceived(byte[] request)
        {
            // This check sits outside the try, so a disposed stub throws to the invoker instead of
            // logging.
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainSubscriptionCallback_OnComplete_Request>(request);
                // Response params
                var dtoOut = new BaseDTO
                {
                    CallId = dtoIn.CallId
                };
                // Completion carries only the subscription id.
                implementation.OnComplete( 
                            dtoIn.subscriptionId );
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnComplete request."), e);
            }
        }

        private void OnOnUpdateRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainSubscriptionCallback_OnUpdate_Request>(request);
                // Response params
                var dtoOut = new BaseDTO
                {
                    CallId = dtoIn.CallId
                };
                // A null record list arrives as an empty array, and null records stay null in
                // their place. For example, [a, null, b] becomes [converted a, null, converted b].
                implementation.OnUpdate( 
                            dtoIn.subscriptionId, 
                            (dtoIn.chainUpdateRecords == null ? Enumerable.Empty<RawChainUpdateRecordDTO>() : dtoIn.chainUpdateRecords).Select(dto => dto == null ? null : dto.ConvertToAPIObject()).ToArray() );
            }
            catch (Exception e)
            {
                // Exceptions thrown by the callback itself also end up here. They are only logged,
                // and the handler returns normally.
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnUpdate request."), e);
            }
        }

        private void OnOnStatusRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainSubscriptionCallback_OnStatus_Request>(request);
                // Response params
                var dtoOut = new BaseDTO
                {
                    CallId = dtoIn.CallId
                };
                // The status code is passed on as received, without conversion.
                implementation.OnStatus( 
                            dtoIn.subscriptionId, 
                            dtoIn.statusCode );
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnStatus request."), e);
            }
        }

        private void OnOnErrorRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainSubscriptionCallback_OnError_Request>(request);
                // Response params
                var dtoOut = new BaseDTO
                {
                    CallId = dtoIn.CallId
                };
                // The error code is cast through int to ChainError, so a number outside the enum
                // reaches OnError as an undefined value instead of failing. The error text is
                // passed unchanged.
                implementation.OnError( 
                            dtoIn.subscriptionId, 
                            (ChainError)(int)dtoIn.error, 
                            dtoIn.errorText );
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnError request."), e);
            }
        }

        /// <summary>
        /// This uses the same reuse rule as the service stub. The first export creates a stub and a
        /// map entry. Later exports of the same object only increment its usage count and return
        /// the stored id.
        /// </summary>
        internal static string GetStubIdForImplementation(IRawChainSubscriptionCallback implementation, IEikonBus bus, IRemotingServices remoteCoreProxy, IStubManager stubServices)
        {
            string stubId;
            bool createStub = !ImplementationToStubIdMap.TryGetValue(implementation, out stubId);

            if (createStub)
            {
                stubId = GenerateUniqueStubId("IRawChainSubscriptionCallback");
                // The five-argument constructor is used, so this stub does not own the callback.
                new RawChainSubscriptionCallbackStubImpl(bus, remoteCoreProxy, (Infra.Stubs.IRemotingServices)stubServices, stubId, implementation);
                var added = ImplementationToStubIdMap.TryAdd(implementation, stubId);
                if (!added)
                {
                    Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
                }
            }
            else
            {
                stubServices.IncrementStubUsageCount(stubId);
            }

            return stubId;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                string tempString;
                // Freeing the map entry means a later export of the same callback gets a new stub
                // id.
                ImplementationToStubIdMap.TryRemove(implementation, out tempString);
                if (isImplementationOwner)
                {
                    var d = implementation as IDisposable;
                    if (d != null)
                    {
                        d.Dispose();
                    }
                }
                implementation = null;
            }
            // The base cleanup runs whether disposing is true or false.
            base.Dispose(disposing);
        }
    }
}
