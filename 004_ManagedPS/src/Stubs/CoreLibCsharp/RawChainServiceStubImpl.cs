/*
 * Receives IRawChainService calls as serialized requests and runs them on a local implementation,
 * then posts the converted result back. The constructor registers one handler per operation. Each
 * handler decodes the request DTO and copies its CallId into the response. It then converts the
 * arguments (enum casts, nested DTOs, and callback stub ids turned into local proxies), calls the
 * implementation and converts its result. A static map shared by all instances links each
 * implementation object to one stub id, so exporting the same object again reuses its stub and
 * only raises a usage count. Dispose removes that map entry.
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
    /// Stub implementation for RawChainServiceStubImpl
    /// </summary>
    public class RawChainServiceStubImpl : StubBase
    {
        /// <summary>
        /// Only the six-argument constructor can set this to true. When it is true, Dispose also
        /// disposes the implementation if it is IDisposable. The shorter constructor, which
        /// GetStubIdForImplementation uses, passes false.
        /// </summary>
        private readonly bool isImplementationOwner;
        /// <summary>
        /// Every handler calls into this object. It is not readonly because Dispose sets it to
        /// null.
        /// </summary>
        private IRawChainService implementation;

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This map is shared by every instance in the process and is keyed by the implementation
        /// object, so one implementation maps to at most one stub id. Lookups use the
        /// implementation's own Equals and GetHashCode. GetStubIdForImplementation adds entries and
        /// Dispose removes them.
        /// </summary>
        internal static readonly ConcurrentDictionary<IRawChainService, string> ImplementationToStubIdMap = 
            new ConcurrentDictionary<IRawChainService, string>();

        /// <summary>
        /// These are the response slots passed to PostDto. Their values follow the order of the
        /// AddMethod calls in the constructor, from SetClientListener at 0 to IsPaused at 7.
        /// </summary>
        private static readonly int IndexOf_SetClientListener = 0;
        private static readonly int IndexOf_RemoveClientListener = 1;
        private static readonly int IndexOf_Subscribe = 2;
        private static readonly int IndexOf_SubscribeWithExcludedRanges = 3;
        private static readonly int IndexOf_Unsubscribe = 4;
        private static readonly int IndexOf_Pause = 5;
        private static readonly int IndexOf_Resume = 6;
        private static readonly int IndexOf_IsPaused = 7;

        /// <summary>
        /// Initializes a new instance of the <see cref="RawChainServiceStubImpl" /> class.
        /// </summary>
        public RawChainServiceStubImpl(IEikonBus bus, IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, string stubId, IRawChainService implementation, bool isImplementationOwner) 
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRawChainService", false)
        {
            this.implementation = implementation;
            this.isImplementationOwner = isImplementationOwner;

            // There are eight registrations, one per operation, listed in the same order as the
            // IndexOf_ constants above.
            base.AddMethod("SetClientListener", ProxyStubOptions.Opt0, OnSetClientListenerRequestReceived);
            base.AddMethod("RemoveClientListener", ProxyStubOptions.Opt0, OnRemoveClientListenerRequestReceived);
            base.AddMethod("Subscribe", ProxyStubOptions.Opt0, OnSubscribeRequestReceived);
            base.AddMethod("SubscribeWithExcludedRanges", ProxyStubOptions.Opt0, OnSubscribeWithExcludedRangesRequestReceived);
            base.AddMethod("Unsubscribe", ProxyStubOptions.Opt0, OnUnsubscribeRequestReceived);
            base.AddMethod("Pause", ProxyStubOptions.Opt0, OnPauseRequestReceived);
            base.AddMethod("Resume", ProxyStubOptions.Opt0, OnResumeRequestReceived);
            base.AddMethod("IsPaused", ProxyStubOptions.Opt0, OnIsPausedRequestReceived);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RawChainServiceStubImpl" /> class.
        /// </summary>
        public RawChainServiceStubImpl(IEikonBus bus, IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, string stubId, IRawChainService implementation) 
            : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
        { }

        private void OnSetClientListenerRequestReceived(byte[] request)
        {
            // This check sits outside the try, so calling a disposed stub throws to whoever
            // invoked the handler instead of being logged below.
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainService_SetClientListener_Request>(request);
                // Response params
                var dtoOut = new IRawChainService_SetClientListener_Response
                {
                    CallId = dtoIn.CallId
                };
                // The request carries a stub id, not an object. GetProxyForStubID turns that id
                // into a local proxy, which the implementation receives as its callback.
                var result = implementation.SetClientListener( 
                            RawRealtimeServiceCallbackProxyImpl.GetProxyForStubID(dtoIn.serviceCallback_ProxyStubId, Bus, ProxyRemoteInfraServices, StubLocalInfraServices) );
                dtoOut.Result = RTResultDTO.CreateDTOObjectFromAPIObject(result);
                PostDto(IndexOf_SetClientListener, dtoOut);
            }
            catch (Exception e)
            {
                // A failure in decoding, in the call or in posting is only logged. No response is
                // posted for this CallId.
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing SetClientListener request."), e);
            }
        }

        private void OnRemoveClientListenerRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainService_RemoveClientListener_Request>(request);
                // Response params
                var dtoOut = new BaseDTO
                {
                    CallId = dtoIn.CallId
                };
                // RemoveClientListener returns nothing, so the reply is a bare BaseDTO holding
                // only the CallId. It is posted after the call returns.
                implementation.RemoveClientListener();
                PostDto(IndexOf_RemoveClientListener, dtoOut);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing RemoveClientListener request."), e);
            }
        }

        private void OnSubscribeRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainService_Subscribe_Request>(request);
                // Response params
                var dtoOut = new IRawChainService_Subscribe_Response
                {
                    CallId = dtoIn.CallId
                };
                // The mode is cast through int to OpenMode, so a number outside the enum is passed
                // on unchanged without error. A null requestMode stays null instead of being
                // converted. The subscription callback arrives as a stub id and is wrapped in a
                // proxy, as in SetClientListener.
                var result = implementation.Subscribe( 
                            dtoIn.chain, 
                            dtoIn.service, 
                            (OpenMode)(int)dtoIn.mode, 
                            dtoIn.requestMode == null ? null : dtoIn.requestMode.ConvertToAPIObject(), 
                            RawChainSubscriptionCallbackProxyImpl.GetProxyForStubID(dtoIn.subscriptionCallback_ProxyStubId, Bus, ProxyRemoteInfraServices, StubLocalInfraServices), 
                            dtoIn.skipHeader );
                dtoOut.Result = RTSubscriptionResultDTO.CreateDTOObjectFromAPIObject(result);
                PostDto(IndexOf_Subscribe, dtoOut);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing Subscribe request."), e);
            }
        }

        private void OnSubscribeWithExcludedRangesRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainService_SubscribeWithExcludedRanges_Request>(request);
                // Response params
                var dtoOut = new IRawChainService_SubscribeWithExcludedRanges_Response
                {
                    CallId = dtoIn.CallId
                };
                // A null excludedRanges becomes an empty array, and null items stay null in their
                // place. For example, [r1, null] becomes [converted r1, null], and a missing list
                // gives a zero-length array rather than null.
                var result = implementation.SubscribeWithExcludedRanges( 
                            dtoIn.chain, 
                            dtoIn.service, 
                            (OpenMode)(int)dtoIn.mode, 
                            dtoIn.requestMode == null ? null : dtoIn.requestMode.ConvertToAPIObject(), 
                            (dtoIn.excludedRanges == null ? Enumerable.Empty<RangeDTO>() : dtoIn.excludedRanges).Select(dto => dto == null ? null : dto.ConvertToAPIObject()).ToArray(), 
                            RawChainSubscriptionCallbackProxyImpl.GetProxyForStubID(dtoIn.subscriptionCallback_ProxyStubId, Bus, ProxyRemoteInfraServices, StubLocalInfraServices), 
                            dtoIn.skipHeader );
                dtoOut.Result = RTSubscriptionResultDTO.CreateDTOObjectFromAPIObject(result);
                PostDto(IndexOf_SubscribeWithExcludedRanges, dtoOut);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing SubscribeWithExcludedRanges request."), e);
            }
        }

        private void OnUnsubscribeRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainService_Unsubscribe_Request>(request);
                // Response params
                var dtoOut = new IRawChainService_Unsubscribe_Response
                {
                    CallId = dtoIn.CallId
                };
                // Unsubscribe, Pause and Resume take only the subscription id, which is passed
                // through as received. Each returns a result converted through RTResultDTO.
                var result = implementation.Unsubscribe( 
                            dtoIn.subscriptionId );
                dtoOut.Result = RTResultDTO.CreateDTOObjectFromAPIObject(result);
                PostDto(IndexOf_Unsubscribe, dtoOut);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing Unsubscribe request."), e);
            }
        }

        private void OnPauseRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainService_Pause_Request>(request);
                // Response params
                var dtoOut = new IRawChainService_Pause_Response
                {
                    CallId = dtoIn.CallId
                };
                // This has the same shape as Unsubscribe but posts to the Pause slot.
                var result = implementation.Pause( 
                            dtoIn.subscriptionId );
                dtoOut.Result = RTResultDTO.CreateDTOObjectFromAPIObject(result);
                PostDto(IndexOf_Pause, dtoOut);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing Pause request."), e);
            }
        }

        private void OnResumeRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainService_Resume_Request>(request);
                // Response params
                var dtoOut = new IRawChainService_Resume_Response
                {
                    CallId = dtoIn.CallId
                };
                // This has the same shape as Unsubscribe but posts to the Resume slot.
                var result = implementation.Resume( 
                            dtoIn.subscriptionId );
                dtoOut.Result = RTResultDTO.CreateDTOObjectFromAPIObject(result);
                PostDto(IndexOf_Resume, dtoOut);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing Resume request."), e);
            }
        }

        private void OnIsPausedRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawChainService_IsPaused_Request>(request);
                // Response params
                var dtoOut = new IRawChainService_IsPaused_Response
                {
                    CallId = dtoIn.CallId
                };
                var result = implementation.IsPaused( 
                            dtoIn.subscriptionId );
                // IsPaused's result is assigned directly, without the DTO conversion the other
                // operations use.
                dtoOut.Result = result;
                PostDto(IndexOf_IsPaused, dtoOut);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing IsPaused request."), e);
            }
        }

        /// <summary>
        /// Returns the stub id to send to the remote side for an implementation. The first export
        /// of an object generates an id, builds a stub and records the pair. Later exports return
        /// the stored id and increment its usage count instead of building another stub.
        /// </summary>
        internal static string GetStubIdForImplementation(IRawChainService implementation, IEikonBus bus, IRemotingServices remoteCoreProxy, IStubManager stubServices)
        {
            string stubId;
            // The lookup here and the TryAdd below are separate steps. If an entry for the same
            // object appears in between, TryAdd returns false, the error is logged, and the id
            // generated here is still returned.
            bool createStub = !ImplementationToStubIdMap.TryGetValue(implementation, out stubId);

            if (createStub)
            {
                stubId = GenerateUniqueStubId("IRawChainService");
                // The stub is built with the five-argument constructor, so it does not own the
                // implementation. This method does not keep the instance.
                new RawChainServiceStubImpl(bus, remoteCoreProxy, (Infra.Stubs.IRemotingServices)stubServices, stubId, implementation);
                var added = ImplementationToStubIdMap.TryAdd(implementation, stubId);
                if (!added)
                {
                    Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
                }
            }
            else
            {
                // The existing stub is reused, and only its usage count in stubServices grows.
                stubServices.IncrementStubUsageCount(stubId);
            }

            return stubId;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                string tempString;
                // Removing the entry keyed by the implementation lets a later
                // GetStubIdForImplementation for the same object build a new stub.
                ImplementationToStubIdMap.TryRemove(implementation, out tempString);
                // Only an owning stub disposes the implementation. Stubs created through
                // GetStubIdForImplementation leave it undisposed.
                if (isImplementationOwner)
                {
                    var d = implementation as IDisposable;
                    if (d != null)
                    {
                        d.Dispose();
                    }
                }
                // The field is cleared only after both steps above have used it.
                implementation = null;
            }
            // The base cleanup runs whether disposing is true or false.
            base.Dispose(disposing);
        }
    }
}
