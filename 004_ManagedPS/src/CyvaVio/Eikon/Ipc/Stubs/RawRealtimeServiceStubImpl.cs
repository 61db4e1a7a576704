/*
 * Receives serialized requests for the realtime service interface over a bus, decodes each one,
 * calls the matching method on a wrapped implementation, and posts the converted result back. The
 * constructor registers one handler per method name. Every handler follows the same sequence: a
 * disposal check, decoding, echoing the CallId, calling the implementation with converted
 * arguments (including callback proxies built from stub ids carried in the request), converting
 * the result, and posting it with the method's index constant. A static map shared by all
 * instances links each implementation object to its stub id, so one stub is reused per
 * implementation and its usage count is raised on each reuse. Dispose removes that map entry and
 * disposes the implementation only when the stub owns it.
 */
namespace CyvaVio.Eikon.Ipc.Stubs
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
    using CyvaVio.Eikon.Ipc.Infra;
    using CyvaVio.Eikon.Ipc.ManagedInfra;

    using Common.Logging;
    using IStubRemotingServices = CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices;

    /// <summary>
    /// Stub implementation of IRawRealtimeService
    /// </summary>
    public class RawRealtimeServiceStubImpl : StubBase
    {
        /// <summary>
        /// Shared by all instances. The handlers log their failures through it, and the static
        /// lookup logs a failed map insert through it.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The cache of existing StubIDs
        /// </summary>
        internal static readonly ConcurrentDictionary<IRawRealtimeService, string> ImplementationToStubIdMap = new ConcurrentDictionary<IRawRealtimeService, string>();

        /// <summary>
        /// Values 0 to 15 follow the order in which the constructor registers the sixteen methods
        /// with AddMethod, and each handler passes its own value to PostDto with its response. For
        /// example, Subscribe is the third registration and posts with 2. Keep this table and the
        /// AddMethod calls in step when adding or reordering methods.
        /// </summary>
        private static readonly int IndexOf_SetClientListener = 0;
        private static readonly int IndexOf_RemoveClientListener = 1;
        private static readonly int IndexOf_Subscribe = 2;
        private static readonly int IndexOf_SubscribeEx = 3;
        private static readonly int IndexOf_Unsubscribe = 4;
        private static readonly int IndexOf_Pause = 5;
        private static readonly int IndexOf_Resume = 6;
        private static readonly int IndexOf_IsPaused = 7;
        private static readonly int IndexOf_AddFieldNames = 8;
        private static readonly int IndexOf_RemoveFieldNames = 9;
        private static readonly int IndexOf_AddItems = 10;
        private static readonly int IndexOf_RemoveItems = 11;
        private static readonly int IndexOf_SubscribeOrderBook = 12;
        private static readonly int IndexOf_SubscribeGenericMessage = 13;
        private static readonly int IndexOf_SendGenericMessage = 14;
        private static readonly int IndexOf_SubscribeGenericMessageEx = 15;

        /// <summary>
        /// The managed implementation
        /// </summary>
        private IRawRealtimeService implementation;
        /// <summary>
        /// Only the six-argument constructor can set this to true. The five-argument constructor,
        /// the one GetStubIdForImplementation uses, passes false, so stubs created through the
        /// static map never dispose their implementation. Dispose reads this flag to decide whether
        /// the implementation is disposed together with the stub.
        /// </summary>
        private readonly bool isImplementationOwner = false;

        /// <summary>
        /// Stub implementation of IRawRealtimeService
        /// </summary>
        public RawRealtimeServiceStubImpl(
                    IEikonBus bus,
                    IRemotingServices remoteCoreProxy,
                    IStubRemotingServices stubServices,
                    string stubId,
                    IRawRealtimeService implementation,
                    bool isImplementationOwner)
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRawRealtimeService", false)
        {
            // Every handler dereferences this field, and it stays set until Dispose clears it.
            this.implementation = implementation;
            // Fixed for the stub's lifetime because the field is readonly, so ownership cannot
            // change between construction and Dispose.
            this.isImplementationOwner = isImplementationOwner;

            // Pairs each method name with its handler, all with default options, in the same order
            // as the IndexOf_ values above.
            this.AddMethod("SetClientListener", ProxyStubOptions.Default, OnSetClientListenerRequestReceived); 
            this.AddMethod("RemoveClientListener", ProxyStubOptions.Default, OnRemoveClientListenerRequestReceived); 
            this.AddMethod("Subscribe", ProxyStubOptions.Default, OnSubscribeRequestReceived); 
            this.AddMethod("SubscribeEx", ProxyStubOptions.Default, OnSubscribeExRequestReceived); 
            this.AddMethod("Unsubscribe", ProxyStubOptions.Default, OnUnsubscribeRequestReceived); 
            this.AddMethod("Pause", ProxyStubOptions.Default, OnPauseRequestReceived); 
            this.AddMethod("Resume", ProxyStubOptions.Default, OnResumeRequestReceived); 
            this.AddMethod("IsPaused", ProxyStubOptions.Default, OnIsPausedRequestReceived); 
            this.AddMethod("AddFieldNames", ProxyStubOptions.Default, OnAddFieldNamesRequestReceived); 
            this.AddMethod("RemoveFieldNames", ProxyStubOptions.Default, OnRemoveFieldNamesRequestReceived); 
            this.AddMethod("AddItems", ProxyStubOptions.Default, OnAddItemsRequestReceived); 
            this.AddMethod("RemoveItems", ProxyStubOptions.Default, OnRemoveItemsRequestReceived); 
            this.AddMethod("SubscribeOrderBook", ProxyStubOptions.Default, OnSubscribeOrderBookRequestReceived); 
            this.AddMethod("SubscribeGenericMessage", ProxyStubOptions.Default, OnSubscribeGenericMessageRequestReceived); 
            this.AddMethod("SendGenericMessage", ProxyStubOptions.Default, OnSendGenericMessageRequestReceived); 
            this.AddMethod("SubscribeGenericMessageEx", ProxyStubOptions.Default, OnSubscribeGenericMessageExRequestReceived); 
        }

        /// <summary>
        /// Stub implementation of IRawRealtimeService
        /// </summary>
        public RawRealtimeServiceStubImpl(
                    IEikonBus bus,
                    IRemotingServices remoteCoreProxy,
                    IStubRemotingServices stubServices,
                    string stubId,
                    IRawRealtimeService implementation)
            : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
        {
        }

        /// <summary>
        /// Handles the IRawRealtimeService_SetClientListener_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnSetClientListenerRequestReceived(byte[] request)
        {
            // The disposal check sits before the try block, so anything it throws is not caught
            // and logged here but leaves the handler. The same holds in every handler below.
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_SetClientListener_Request>(request);
                // The response object is created before the implementation call, and the request's
                // CallId is copied into it unchanged so the posted reply carries the same id as
                // the request.
                var out_dto = new IRawRealtimeService_SetClientListener_Response();
                out_dto.CallId = dtoRequest.CallId;

                // The request carries a stub id instead of a callback object. GetProxyForStubID
                // turns that id into a proxy, built from the bus and the two infrastructure
                // services, which stands in for the remote callback when it is handed to the
                // implementation.
                var out_Result = implementation.SetClientListener(
                    RawRealtimeServiceCallbackProxyImpl.GetProxyForStubID(dtoRequest.serviceCallback_ProxyStubId,
                        Bus, ProxyRemoteInfraServices, StubLocalInfraServices)
                        );
                // PostDto is reached only when both the implementation call and this conversion
                // succeed.
                out_dto.Result = RTResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_SetClientListener, out_dto);
            }
            catch (Exception e)
            {
                // Any exception from decoding, the implementation call, conversion or posting ends
                // up here. It is logged, and no response is posted for this CallId. The lambda
                // overload builds the message text only when error logging is enabled.
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing SetClientListener request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_RemoveClientListener_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnRemoveClientListenerRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_RemoveClientListener_Request>(request);
                // RemoveClientListener returns nothing, so the response is a plain BaseDTO that
                // holds only the CallId.
                var out_dto = new BaseDTO();
                out_dto.CallId = dtoRequest.CallId;

                // Nothing from the request is passed on; only its CallId is used.
                implementation.RemoveClientListener();
                // send response
                PostDto( IndexOf_RemoveClientListener, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing RemoveClientListener request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_Subscribe_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnSubscribeRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_Subscribe_Request>(request);
                var out_dto = new IRawRealtimeService_Subscribe_Response();
                out_dto.CallId = dtoRequest.CallId;

                // A null subscriptionRequest is passed on as null rather than converted, because
                // calling ConvertToAPIObject on null would throw. The implementation decides what
                // a null request means.
                var out_Result = implementation.Subscribe(
                    dtoRequest.subscriptionRequest == null ? null : dtoRequest.subscriptionRequest.ConvertToAPIObject(),
                    RawRealtimeSubscriptionCallbackProxyImpl.GetProxyForStubID(dtoRequest.subscriptionCallback_ProxyStubId,
                        Bus, ProxyRemoteInfraServices, StubLocalInfraServices)
                        );
                // Subscription calls return a subscription result, so they convert it with
                // RTSubscriptionResultDTO instead of RTResultDTO.
                out_dto.Result = RTSubscriptionResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_Subscribe, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing Subscribe request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_SubscribeEx_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnSubscribeExRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_SubscribeEx_Request>(request);
                var out_dto = new IRawRealtimeService_SubscribeEx_Response();
                out_dto.CallId = dtoRequest.CallId;

                // Same shape as Subscribe, but it uses the Ex callback proxy type and takes the
                // callback stub id from subscriptionCallbackEx_ProxyStubId.
                var out_Result = implementation.SubscribeEx(
                    dtoRequest.subscriptionRequest == null ? null : dtoRequest.subscriptionRequest.ConvertToAPIObject(),
                    RawRealtimeSubscriptionCallbackExProxyImpl.GetProxyForStubID(dtoRequest.subscriptionCallbackEx_ProxyStubId,
                        Bus, ProxyRemoteInfraServices, StubLocalInfraServices)
                        );
                out_dto.Result = RTSubscriptionResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_SubscribeEx, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing SubscribeEx request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_Unsubscribe_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnUnsubscribeRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_Unsubscribe_Request>(request);
                var out_dto = new IRawRealtimeService_Unsubscribe_Response();
                out_dto.CallId = dtoRequest.CallId;

                // The subscriptionId is passed through as received. No validation happens here, so
                // whatever the implementation returns for an unknown id is converted and posted.
                var out_Result = implementation.Unsubscribe(dtoRequest.subscriptionId);
                out_dto.Result = RTResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_Unsubscribe, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing Unsubscribe request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_Pause_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnPauseRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_Pause_Request>(request);
                var out_dto = new IRawRealtimeService_Pause_Response();
                out_dto.CallId = dtoRequest.CallId;

                // Pause, Resume and IsPaused each take only the subscription id from the request.
                var out_Result = implementation.Pause(dtoRequest.subscriptionId);
                out_dto.Result = RTResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_Pause, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing Pause request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_Resume_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnResumeRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_Resume_Request>(request);
                var out_dto = new IRawRealtimeService_Resume_Response();
                out_dto.CallId = dtoRequest.CallId;

                // Mirrors Pause: same id argument, and the result goes through RTResultDTO.
                var out_Result = implementation.Resume(dtoRequest.subscriptionId);
                out_dto.Result = RTResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_Resume, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing Resume request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_IsPaused_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnIsPausedRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_IsPaused_Request>(request);
                var out_dto = new IRawRealtimeService_IsPaused_Response();
                out_dto.CallId = dtoRequest.CallId;

                var out_Result = implementation.IsPaused(dtoRequest.subscriptionId);
                // The result is assigned directly without any DTO conversion, unlike every other
                // handler that returns a value.
                out_dto.Result = out_Result;
                // send response
                PostDto( IndexOf_IsPaused, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing IsPaused request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_AddFieldNames_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnAddFieldNamesRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_AddFieldNames_Request>(request);
                var out_dto = new IRawRealtimeService_AddFieldNames_Response();
                out_dto.CallId = dtoRequest.CallId;

                // A null fieldName becomes an empty array, and a non-null one is copied into a new
                // array by Select and ToArray. For example, null gives a zero-length string array,
                // and {"a","b"} gives a fresh two-element array. Either way the implementation
                // never receives null here.
                var out_Result = implementation.AddFieldNames(
                    dtoRequest.subscriptionId,
                    (dtoRequest.fieldName ?? Enumerable.Empty<System.String>()).Select(dto => dto).ToArray()
                        );
                out_dto.Result = RTResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_AddFieldNames, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing AddFieldNames request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_RemoveFieldNames_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnRemoveFieldNamesRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_RemoveFieldNames_Request>(request);
                var out_dto = new IRawRealtimeService_RemoveFieldNames_Response();
                out_dto.CallId = dtoRequest.CallId;

                // Applies the same null-to-empty conversion as AddFieldNames to the field names
                // being removed.
                var out_Result = implementation.RemoveFieldNames(
                    dtoRequest.subscriptionId,
                    (dtoRequest.fieldName ?? Enumerable.Empty<System.String>()).Select(dto => dto).ToArray()
                        );
                out_dto.Result = RTResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_RemoveFieldNames, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing RemoveFieldNames request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_AddItems_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnAddItemsRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_AddItems_Request>(request);
                var out_dto = new IRawRealtimeService_AddItems_Response();
                out_dto.CallId = dtoRequest.CallId;

                // The item list goes through the same null-to-empty conversion, read from the
                // request's item member rather than fieldName.
                var out_Result = implementation.AddItems(
                    dtoRequest.subscriptionId,
                    (dtoRequest.item ?? Enumerable.Empty<System.String>()).Select(dto => dto).ToArray()
                        );
                out_dto.Result = RTResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_AddItems, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing AddItems request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_RemoveItems_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnRemoveItemsRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_RemoveItems_Request>(request);
                var out_dto = new IRawRealtimeService_RemoveItems_Response();
                out_dto.CallId = dtoRequest.CallId;

                // Same conversion and result handling as AddItems, applied to the items being
                // removed.
                var out_Result = implementation.RemoveItems(
                    dtoRequest.subscriptionId,
                    (dtoRequest.item ?? Enumerable.Empty<System.String>()).Select(dto => dto).ToArray()
                        );
                out_dto.Result = RTResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_RemoveItems, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing RemoveItems request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_SubscribeOrderBook_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnSubscribeOrderBookRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_SubscribeOrderBook_Request>(request);
                var out_dto = new IRawRealtimeService_SubscribeOrderBook_Response();
                out_dto.CallId = dtoRequest.CallId;

                // Order book subscriptions follow the Subscribe pattern: the request is converted
                // when non-null, the callback uses its own proxy type, and the result is a
                // subscription result.
                var out_Result = implementation.SubscribeOrderBook(
                    dtoRequest.subscriptionRequest == null ? null : dtoRequest.subscriptionRequest.ConvertToAPIObject(),
                    RawOrderBookSubscriptionCallbackProxyImpl.GetProxyForStubID(dtoRequest.subscriptionCallback_ProxyStubId,
                        Bus, ProxyRemoteInfraServices, StubLocalInfraServices)
                        );
                out_dto.Result = RTSubscriptionResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_SubscribeOrderBook, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing SubscribeOrderBook request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_SubscribeGenericMessage_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnSubscribeGenericMessageRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_SubscribeGenericMessage_Request>(request);
                var out_dto = new IRawRealtimeService_SubscribeGenericMessage_Response();
                out_dto.CallId = dtoRequest.CallId;

                // The callback stub id comes from genericMessageCallback_ProxyStubId, and it is
                // converted into a generic message callback proxy.
                var out_Result = implementation.SubscribeGenericMessage(
                    dtoRequest.subscriptionRequest == null ? null : dtoRequest.subscriptionRequest.ConvertToAPIObject(),
                    RawGenericMessageSubscriptionCallbackProxyImpl.GetProxyForStubID(dtoRequest.genericMessageCallback_ProxyStubId,
                        Bus, ProxyRemoteInfraServices, StubLocalInfraServices)
                        );
                out_dto.Result = RTSubscriptionResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_SubscribeGenericMessage, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing SubscribeGenericMessage request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_SendGenericMessage_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnSendGenericMessageRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_SendGenericMessage_Request>(request);
                var out_dto = new IRawRealtimeService_SendGenericMessage_Response();
                out_dto.CallId = dtoRequest.CallId;

                // All three arguments are passed through unconverted. No null checks or copies are
                // applied here, so a null messageName or message reaches the implementation as is.
                var out_Result = implementation.SendGenericMessage(dtoRequest.subscriptionId, dtoRequest.messageName, dtoRequest.message);
                out_dto.Result = RTResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_SendGenericMessage, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing SendGenericMessage request."), e);
            }
        }

        /// <summary>
        /// Handles the IRawRealtimeService_SubscribeGenericMessageEx_Request reception
        /// </summary>
        /// <param name="request">The request that has been received</param>
        private void OnSubscribeGenericMessageExRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                // interpret request
                var dtoRequest = GetDtoFromBytes<IRawRealtimeService_SubscribeGenericMessageEx_Request>(request);
                var out_dto = new IRawRealtimeService_SubscribeGenericMessageEx_Response();
                out_dto.CallId = dtoRequest.CallId;

                // The Ex variant of the generic message subscription takes its callback stub id
                // from genericMessageCallbackEx_ProxyStubId.
                var out_Result = implementation.SubscribeGenericMessageEx(
                    dtoRequest.subscriptionRequest == null ? null : dtoRequest.subscriptionRequest.ConvertToAPIObject(),
                    RawGenericMessageSubscriptionCallbackExProxyImpl.GetProxyForStubID(dtoRequest.genericMessageCallbackEx_ProxyStubId,
                        Bus, ProxyRemoteInfraServices, StubLocalInfraServices)
                        );
                out_dto.Result = RTSubscriptionResultDTO.CreateDTOObjectFromAPIObject(out_Result);
                // send response
                PostDto( IndexOf_SubscribeGenericMessageEx, out_dto);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, 
                    m => m("A fatal error occured while processing SubscribeGenericMessageEx request."), e);
            }
        }

        /// <summary>
        /// Returns a StubID matching the supplied implementation.
        /// Limitation : the IMPL is required to be a reference type. 
        /// If hashcode did not take managed references into account the cache would be invalid.
        /// </summary>
        /// <param name="implementation">the implementation to get the ID for</param>
        /// <param name="bus"></param>
        /// <param name="remoteCoreProxy"></param>
        /// <param name="stubServices"></param>
        /// <returns></returns>
        internal static string GetStubIdForImplementation(IRawRealtimeService implementation, IEikonBus bus, IRemotingServices remoteCoreProxy, IStubManager stubServices)
        {
            string stubId;
            // The implementation object is the key, compared through its Equals and GetHashCode. A
            // null implementation makes ConcurrentDictionary.TryGetValue throw
            // ArgumentNullException.
            if (!ImplementationToStubIdMap.TryGetValue(implementation, out stubId))
            {
                // On the first sighting of this implementation, a new id is generated from the
                // interface name.
                stubId = GenerateUniqueStubId("IRawRealtimeService");
                // The new stub is not kept in a local variable. It is built with the five-argument
                // constructor, so it does not own the implementation. The cast throws
                // InvalidCastException if stubServices does not also implement the stub remoting
                // interface.
                new RawRealtimeServiceStubImpl(bus, remoteCoreProxy, (IStubRemotingServices)stubServices, stubId, implementation);
                // TryAdd returns false when an entry for the same key was added between the lookup
                // above and this line. That case is only logged, and the id generated here is
                // still returned.
                if (!ImplementationToStubIdMap.TryAdd(implementation, stubId))
                {
                    Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
                }
            }
            else
            {
                // For an already mapped implementation, no new stub is built; the existing stub's
                // usage count is incremented instead.
                stubServices.IncrementStubUsageCount(stubId);
            }
            // The result is either the cached id or the one generated above.
            return stubId;
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on the disposing path; with false, control goes straight
            // to the base class.
            if (disposing)
            {
                string stubId;
                // The entry must be removed before the field is cleared, because the
                // implementation is the key. After removal, a later GetStubIdForImplementation
                // call for the same object builds a fresh stub. The removed id is discarded.
                ImplementationToStubIdMap.TryRemove(this.implementation, out stubId);
                // Only an owning stub disposes the implementation, and only if the object
                // implements IDisposable; otherwise it is left alive for its other users.
                if (isImplementationOwner)
                {
                    var disposable = implementation as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                // Clears this stub's reference to the implementation once the map entry and any
                // owned disposal are done.
                this.implementation = null;
            }
            // Base cleanup runs last, for both the disposing and non-disposing calls.
            base.Dispose(disposing);
        }
    }
}
