/*
 * Acts as the calling side of a remote realtime service. Each public call turns its arguments into
 * a request DTO tagged with a fresh call id. It then records a TaskCompletionSource under that id
 * in a concurrent map kept for that method alone, and posts the DTO with the method's index.
 * Replies arrive as bytes at the handler registered for that method in the constructor; the
 * handler deserializes them, removes the map entry by call id and completes the waiting task.
 * Callers get the task wrapped by TimeoutAfter plus a continuation that turns faults and
 * cancellation into CommunicationException. The maps are the only state shared by calling threads
 * and reply handlers, and every completion path claims its entry through TryRemove, which succeeds
 * once per key.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;
using CyvaVio.Udap.Ipc.Managed.Common.DTO;

using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.Stubs;

using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    /// <summary>
    /// Implements IRawRealtimeService through ProxyBase, which supplies CreateNewCallId, PostDto,
    /// GetDtoFromBytes, AddMethod, Bus, StubId and the remoting services used below. The public
    /// methods come in pairs: one overload takes an explicit timeout, and the other forwards
    /// globalTimeout to it.
    /// </summary>
    public class RawRealtimeServiceProxyImpl
        : ProxyBase, IRawRealtimeService
    {
        private static readonly Common.Logging.ILog Logger = Common.Logging.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Timeout used by every overload without a timeout parameter. It is set once in the
        /// constructor and never changed afterwards, and it is 30 seconds when the four-argument
        /// constructor or GetProxyForStubID builds the proxy.
        /// </summary>
        private readonly TimeSpan globalTimeout;

        /// <summary>
        /// Method indexes passed to PostDto. Each value equals the zero-based position of the
        /// matching AddMethod call in the constructor, so SetClientListener is 0, Subscribe is 2
        /// and SubscribeGenericMessageEx is 15. A new method needs both a new index and a
        /// registration at the same position.
        /// </summary>
        private static readonly Int32 IndexOf_SetClientListener = 0;
        private static readonly Int32 IndexOf_RemoveClientListener = 1;
        private static readonly Int32 IndexOf_Subscribe = 2;
        private static readonly Int32 IndexOf_SubscribeEx = 3;
        private static readonly Int32 IndexOf_Unsubscribe = 4;
        private static readonly Int32 IndexOf_Pause = 5;
        private static readonly Int32 IndexOf_Resume = 6;
        private static readonly Int32 IndexOf_IsPaused = 7;
        private static readonly Int32 IndexOf_AddFieldNames = 8;
        private static readonly Int32 IndexOf_RemoveFieldNames = 9;
        private static readonly Int32 IndexOf_AddItems = 10;
        private static readonly Int32 IndexOf_RemoveItems = 11;
        private static readonly Int32 IndexOf_SubscribeOrderBook = 12;
        private static readonly Int32 IndexOf_SubscribeGenericMessage = 13;
        private static readonly Int32 IndexOf_SendGenericMessage = 14;
        private static readonly Int32 IndexOf_SubscribeGenericMessageEx = 15;

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>> pendingSetClientListener =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>>();

		//Map for storing pending local method calls
		private ConcurrentDictionary<UInt32, TaskCompletionSource<Object>> pendingRemoveClientListener =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<Object>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTSubscriptionResult>> pendingSubscribe =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTSubscriptionResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTSubscriptionResult>> pendingSubscribeEx =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTSubscriptionResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>> pendingUnsubscribe =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>> pendingPause =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>> pendingResume =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<Boolean>> pendingIsPaused =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<Boolean>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>> pendingAddFieldNames =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>> pendingRemoveFieldNames =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>> pendingAddItems =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>> pendingRemoveItems =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTSubscriptionResult>> pendingSubscribeOrderBook =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTSubscriptionResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTSubscriptionResult>> pendingSubscribeGenericMessage =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTSubscriptionResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>> pendingSendGenericMessage =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTResult>>();

		//Map for storing pending local method calls having a return value
		private ConcurrentDictionary<UInt32, TaskCompletionSource<RTSubscriptionResult>> pendingSubscribeGenericMessageEx =
                new ConcurrentDictionary<UInt32, TaskCompletionSource<RTSubscriptionResult>>();


        /// <summary>
        /// Stores the receive timeout and registers all sixteen methods by name, each paired with
        /// the handler that completes its pending calls. The base constructor receives the
        /// interface name "IRawRealtimeService" together with the bus, both remoting service sets
        /// and the stub id this proxy talks to.
        /// </summary>
        public RawRealtimeServiceProxyImpl(IEikonBus bus, IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, String stubId, TimeSpan globalReceiveTimeout)
            : base(bus, proxyServices, stubServices, stubId, "IRawRealtimeService")
        {
            // Read by every short overload at call time, so each call made through this proxy
            // shares this one value.
            globalTimeout = globalReceiveTimeout;

            // Handlers are in place before any caller holds the proxy, because a request can only
            // be posted after construction has finished. A reply therefore always finds a
            // registered handler.
            this.AddMethod("SetClientListener", ProxyStubOptions.None, OnSetClientListenerResponseReceived);
            this.AddMethod("RemoveClientListener", ProxyStubOptions.None, OnRemoveClientListenerResponseReceived);
            this.AddMethod("Subscribe", ProxyStubOptions.None, OnSubscribeResponseReceived);
            this.AddMethod("SubscribeEx", ProxyStubOptions.None, OnSubscribeExResponseReceived);
            this.AddMethod("Unsubscribe", ProxyStubOptions.None, OnUnsubscribeResponseReceived);
            this.AddMethod("Pause", ProxyStubOptions.None, OnPauseResponseReceived);
            this.AddMethod("Resume", ProxyStubOptions.None, OnResumeResponseReceived);
            this.AddMethod("IsPaused", ProxyStubOptions.None, OnIsPausedResponseReceived);
            this.AddMethod("AddFieldNames", ProxyStubOptions.None, OnAddFieldNamesResponseReceived);
            this.AddMethod("RemoveFieldNames", ProxyStubOptions.None, OnRemoveFieldNamesResponseReceived);
            this.AddMethod("AddItems", ProxyStubOptions.None, OnAddItemsResponseReceived);
            this.AddMethod("RemoveItems", ProxyStubOptions.None, OnRemoveItemsResponseReceived);
            this.AddMethod("SubscribeOrderBook", ProxyStubOptions.None, OnSubscribeOrderBookResponseReceived);
            this.AddMethod("SubscribeGenericMessage", ProxyStubOptions.None, OnSubscribeGenericMessageResponseReceived);
            this.AddMethod("SendGenericMessage", ProxyStubOptions.None, OnSendGenericMessageResponseReceived);
            this.AddMethod("SubscribeGenericMessageEx", ProxyStubOptions.None, OnSubscribeGenericMessageExResponseReceived);
            
        }

        /// <summary>
        /// Convenience form that fixes the global receive timeout at 30 seconds and otherwise
        /// behaves like the five-argument constructor.
        /// </summary>
        public RawRealtimeServiceProxyImpl(IEikonBus bus, IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, String stubId)
			: this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30))
        {
        }

        /// <summary>
        /// Hides the base class's static method of the same name. Every call builds a new proxy
        /// with the 30-second default, so two calls with one stub id give distinct objects that
        /// still compare equal through Equals.
        /// </summary>
        public static new IRawRealtimeService GetProxyForStubID(
            String stubID, IEikonBus bus, IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices)
        {
            IRawRealtimeService proxy = new RawRealtimeServiceProxyImpl(bus, proxyServices, stubServices, stubID);
            return proxy;
        }

/// <summary>
/// Forwards to the timeout overload with globalTimeout. The wait limit therefore comes from
/// construction, not from the call site.
/// </summary>
public Task<RTResult> SetClientListener(Stubs.IRawRealtimeServiceCallback serviceCallback)
{
    return this.SetClientListener(serviceCallback, this.globalTimeout);
}
/// <summary>
/// Registers a listener with the remote service. The callback object never travels; only a string
/// id for it goes into the request.
/// </summary>
public Task<RTResult> SetClientListener(Stubs.IRawRealtimeServiceCallback serviceCallback, TimeSpan timeout)
{

            // The call id is the only link between this call and its reply. For example, id 7 is
            // stored as a key in pendingSetClientListener, and only a reply whose CallId is 7
            // completes this tcs.
            UInt32 callId = this.CreateNewCallId();

            // This tcs is completed from outside this method: by
            // OnSetClientListenerResponseReceived on a normal reply, or with an exception in the
            // catch block below.
            TaskCompletionSource<RTResult> tcs = new TaskCompletionSource<RTResult>();

            try
            {

	IRawRealtimeService_SetClientListener_Request requestDto = new IRawRealtimeService_SetClientListener_Request();

	// Turns the callback into the id string the request carries. The helper is given this proxy's
	// bus and both remoting service sets along with the callback.
	String serviceCallback_ProxyStubId = RawRealtimeServiceCallbackStubImpl.GetStubIdForImplementation(serviceCallback, this.Bus, this.ProxyRemoteInfraServices, this.StubLocalInfraServices);
	requestDto.serviceCallback_ProxyStubId = serviceCallback_ProxyStubId;

// The id is written into the DTO before the entry is registered, so the posted DTO and the map key
// always carry the same number.
requestDto.CallId = callId;

                // The entry is added before PostDto so that a reply arriving while PostDto is
                // still running already finds its TaskCompletionSource. The request is posted only
                // when TryAdd returns true.
                if (this.pendingSetClientListener.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_SetClientListener_Request>(IndexOf_SetClientListener, requestDto);
                }
            }
            catch (Exception e)
            {
                // Any exception while building the DTO, creating the callback id, registering or
                // posting ends up here and is logged with its stack.
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                // TryRemove decides ownership. Only when the entry is still in the map does this
                // path set the exception, so a task already claimed by the reply handler is left
                // alone.
                if(this.pendingSetClientListener.TryRemove(callId, out value))
                {
                    // TrySetException returns false only when the task has already completed. The
                    // failure is then only logged, and the caller sees whatever outcome came
                    // first.
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // The caller receives this continuation, not tcs.Task. The outcome of the TimeoutAfter
            // wrapper is mapped to either the plain result or a CommunicationException. The
            // continuation runs for every outcome, since no continuation options restrict it.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTResult>(t =>
            {
                // On a fault the pending entry is removed, so a reply that comes later finds
                // nothing and the handler drops it. If the entry is already gone, for instance
                // because the catch block took it, only a warning is logged.
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                    if (!this.pendingSetClientListener.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.SetClientListener() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    // The AggregateException of the wrapped task becomes the inner exception.
                    // Because the throw happens inside ContinueWith, the returned task ends
                    // faulted: await rethrows the CommunicationException, while Wait or Result
                    // wrap it in another AggregateException.
                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.SetClientListener() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    // This branch does not remove the entry from pendingSetClientListener.
                    // Throwing here means callers see a faulted task, never a canceled one.
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.SetClientListener() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    // The wrapped task has completed by now, so reading Result does not block. It
                    // returns what the reply handler set, which may be null.
                    return t.Result;
                }
            });

}

/// <summary>
/// Runs for each SetClientListener reply delivered through the registration made in the
/// constructor. The bytes are deserialized into the response DTO, whose CallId selects the waiting
/// call.
/// </summary>
private void OnSetClientListenerResponseReceived(Byte[] response)
{
    IRawRealtimeService_SetClientListener_Response result = this.GetDtoFromBytes<IRawRealtimeService_SetClientListener_Response>(response);

    TaskCompletionSource<RTResult> callId;

    // A missing entry means the call already ended through its fault path or was claimed by an
    // earlier reply with the same id. The reply is then dropped without a log entry.
    if(this.pendingSetClientListener.TryRemove(result.CallId, out callId))
    {
        // A null Result stays null for the caller; anything else is converted from the wire DTO
        // back to the RTResult API type.
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in SetClientListenerResponseReceived"));
        }
    }
}
/// <summary>
/// Same default timeout as the other short overloads; it only forwards to the timeout form.
/// </summary>
public Task RemoveClientListener()
{
    return this.RemoveClientListener(this.globalTimeout);
}
/// <summary>
/// This operation has no result value. Its map therefore holds TaskCompletionSource&lt;Object&gt;,
/// and the Task&lt;Object&gt; built below is handed out as a plain Task.
/// </summary>
public Task RemoveClientListener(TimeSpan timeout)
{

            // A fresh id is taken for every call, so two overlapping RemoveClientListener calls
            // keep separate entries in pendingRemoveClientListener.
            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<Object> tcs = new TaskCompletionSource<Object>();

            try
            {

	// The request carries nothing but the call id set below.
	IRawRealtimeService_RemoveClientListener_Request requestDto = new IRawRealtimeService_RemoveClientListener_Request();

requestDto.CallId = callId;

                // As in SetClientListener, registration comes before posting, here under index 1,
                // so the reply handler can match the id.
                if (this.pendingRemoveClientListener.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_RemoveClientListener_Request>(IndexOf_RemoveClientListener, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<Object> value = new TaskCompletionSource<Object>();
                // Claims the entry before failing the task, so a reply processed concurrently
                // cannot also complete it.
                if(this.pendingRemoveClientListener.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // The continuation passes on the null set by the reply handler; callers who see only a
            // plain Task never read that value.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<Object>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<Object> value = new TaskCompletionSource<Object>();
                    // Removing the entry on fault keeps pendingRemoveClientListener from holding
                    // calls whose caller has already been given an exception.
                    if (!this.pendingRemoveClientListener.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.RemoveClientListener() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.RemoveClientListener() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    // Reported as CommunicationException like a fault, with no inner exception,
                    // since a canceled task carries none.
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.RemoveClientListener() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// The reply has no payload, so only the BaseDTO part is read to obtain CallId.
/// </summary>
private void OnRemoveClientListenerResponseReceived(Byte[] response)
{
    BaseDTO result = this.GetDtoFromBytes<BaseDTO>(response);

    TaskCompletionSource<Object> callId;

    // Lookup and completion share one condition. The warning is written only when the entry was
    // found but its task had already completed; an unknown id is ignored silently.
    if(this.pendingRemoveClientListener.TryRemove(result.CallId, out callId) && !callId.TrySetResult(null))
    {
        Logger.Warn((m) => m("Cannot set result in RemoveClientListenerResponseReceived"));
    }
}
/// <summary>
/// Short overload; the subscription request and callback are passed through unchanged.
/// </summary>
public Task<RTSubscriptionResult> Subscribe(RawRealtimeRequest subscriptionRequest, Stubs.IRawRealtimeSubscriptionCallback subscriptionCallback)
{
    return this.Subscribe(subscriptionRequest, subscriptionCallback, this.globalTimeout);
}
/// <summary>
/// Starts a realtime subscription. The request object is converted to a DTO, the callback is
/// replaced by an id, and the RTSubscriptionResult from the service becomes the task's value.
/// </summary>
public Task<RTSubscriptionResult> Subscribe(RawRealtimeRequest subscriptionRequest, Stubs.IRawRealtimeSubscriptionCallback subscriptionCallback, TimeSpan timeout)
{

            // Ids come from the base class counter, not from this method's map, so the number is
            // unique across methods only as far as CreateNewCallId guarantees it.
            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTSubscriptionResult> tcs = new TaskCompletionSource<RTSubscriptionResult>();

            try
            {

	IRawRealtimeService_Subscribe_Request requestDto = new IRawRealtimeService_Subscribe_Request();

	// A null request is sent as null; otherwise RawRealtimeRequestDTO.CreateDTOObjectFromAPIObject
	// copies it into the serializable form.
	requestDto.subscriptionRequest = subscriptionRequest == null ? null : RawRealtimeRequestDTO.CreateDTOObjectFromAPIObject(subscriptionRequest);

	// The subscription callback travels by id, the same way SetClientListener sends its listener,
	// using the stub class for IRawRealtimeSubscriptionCallback.
	String subscriptionCallback_ProxyStubId = RawRealtimeSubscriptionCallbackStubImpl.GetStubIdForImplementation(subscriptionCallback, this.Bus, this.ProxyRemoteInfraServices, this.StubLocalInfraServices);
	requestDto.subscriptionCallback_ProxyStubId = subscriptionCallback_ProxyStubId;

requestDto.CallId = callId;

                // Posted under index 2, the position of the "Subscribe" registration, so the reply
                // comes back to OnSubscribeResponseReceived.
                if (this.pendingSubscribe.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_Subscribe_Request>(IndexOf_Subscribe, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTSubscriptionResult> value = new TaskCompletionSource<RTSubscriptionResult>();
                // Cleanup must use the same map that TryAdd used above. Removing from another
                // method's map would leave this entry in place and miss the exception.
                if(this.pendingSubscribe.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // The timeout is the caller's value, or globalTimeout when the two-argument overload
            // was used.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTSubscriptionResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTSubscriptionResult> value = new TaskCompletionSource<RTSubscriptionResult>();
                    // After a timeout or other fault the entry is dropped here, so a slow reply
                    // for this id no longer completes anything.
                    if (!this.pendingSubscribe.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.Subscribe() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.Subscribe() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.Subscribe() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    // Returns the converted subscription result, or null when the service replied
                    // without one.
                    return t.Result;
                }
            });

}

/// <summary>
/// For example, a reply with CallId 12 and a non-null Result removes key 12 from pendingSubscribe
/// and completes that call with the converted RTSubscriptionResult. A second reply with CallId 12
/// finds no entry and is dropped.
/// </summary>
private void OnSubscribeResponseReceived(Byte[] response)
{
    IRawRealtimeService_Subscribe_Response result = this.GetDtoFromBytes<IRawRealtimeService_Subscribe_Response>(response);

    TaskCompletionSource<RTSubscriptionResult> callId;

    if(this.pendingSubscribe.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in SubscribeResponseReceived"));
        }
    }
}
public Task<RTSubscriptionResult> SubscribeEx(RawRealtimeRequest subscriptionRequest, Stubs.IRawRealtimeSubscriptionCallbackEx subscriptionCallbackEx)
{
    return this.SubscribeEx(subscriptionRequest, subscriptionCallbackEx, this.globalTimeout);
}
/// <summary>
/// Differs from Subscribe only in the callback interface, IRawRealtimeSubscriptionCallbackEx, whose
/// id comes from RawRealtimeSubscriptionCallbackExStubImpl. It also uses its own map,
/// pendingSubscribeEx, and index 3.
/// </summary>
public Task<RTSubscriptionResult> SubscribeEx(RawRealtimeRequest subscriptionRequest, Stubs.IRawRealtimeSubscriptionCallbackEx subscriptionCallbackEx, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTSubscriptionResult> tcs = new TaskCompletionSource<RTSubscriptionResult>();

            try
            {

	IRawRealtimeService_SubscribeEx_Request requestDto = new IRawRealtimeService_SubscribeEx_Request();

	// Same request conversion as Subscribe, with null passed through.
	requestDto.subscriptionRequest = subscriptionRequest == null ? null : RawRealtimeRequestDTO.CreateDTOObjectFromAPIObject(subscriptionRequest);

	// The Ex callback needs its own stub class because its interface differs from the one used by
	// Subscribe.
	String subscriptionCallbackEx_ProxyStubId = RawRealtimeSubscriptionCallbackExStubImpl.GetStubIdForImplementation(subscriptionCallbackEx, this.Bus, this.ProxyRemoteInfraServices, this.StubLocalInfraServices);
	requestDto.subscriptionCallbackEx_ProxyStubId = subscriptionCallbackEx_ProxyStubId;

requestDto.CallId = callId;

                // Registered in pendingSubscribeEx, so only OnSubscribeExResponseReceived can
                // complete this call, even if a Subscribe reply carried the same number.
                if (this.pendingSubscribeEx.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_SubscribeEx_Request>(IndexOf_SubscribeEx, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTSubscriptionResult> value = new TaskCompletionSource<RTSubscriptionResult>();
                // Same claim-then-fail order as the other methods, applied to pendingSubscribeEx.
                if(this.pendingSubscribeEx.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // Faults and cancellation are mapped in the same way as for Subscribe; only the method
            // name in the messages differs.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTSubscriptionResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTSubscriptionResult> value = new TaskCompletionSource<RTSubscriptionResult>();
                    if (!this.pendingSubscribeEx.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.SubscribeEx() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.SubscribeEx() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.SubscribeEx() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Completes SubscribeEx calls only. Replies are matched against pendingSubscribeEx, separate from
/// pendingSubscribe.
/// </summary>
private void OnSubscribeExResponseReceived(Byte[] response)
{
    IRawRealtimeService_SubscribeEx_Response result = this.GetDtoFromBytes<IRawRealtimeService_SubscribeEx_Response>(response);

    TaskCompletionSource<RTSubscriptionResult> callId;

    if(this.pendingSubscribeEx.TryRemove(result.CallId, out callId))
    {
        // Converts the response's DTO into RTSubscriptionResult unless it is null.
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in SubscribeExResponseReceived"));
        }
    }
}
public Task<RTResult> Unsubscribe(Int32 subscriptionId)
{
    return this.Unsubscribe(subscriptionId, this.globalTimeout);
}
/// <summary>
/// Takes only the subscription id, which is copied into the request unchanged; no range or sign
/// check is made here. It is posted under index 4.
/// </summary>
public Task<RTResult> Unsubscribe(Int32 subscriptionId, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTResult> tcs = new TaskCompletionSource<RTResult>();

            try
            {

	IRawRealtimeService_Unsubscribe_Request requestDto = new IRawRealtimeService_Unsubscribe_Request();

	// The Int32 goes onto the wire as is, so any value the caller holds, including 0 or a negative
	// number, reaches the service.
	requestDto.subscriptionId = subscriptionId;

requestDto.CallId = callId;

                // The entry is registered before posting, so even an immediate reply finds the
                // waiting call.
                if (this.pendingUnsubscribe.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_Unsubscribe_Request>(IndexOf_Unsubscribe, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                if(this.pendingUnsubscribe.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // Returns the RTResult from the reply, or a CommunicationException when the wrapped
            // task faults or is canceled.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                    if (!this.pendingUnsubscribe.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.Unsubscribe() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.Unsubscribe() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.Unsubscribe() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// The reply's RTResult is converted back to the API type, with null passed through. An id with no
/// pending entry is ignored.
/// </summary>
private void OnUnsubscribeResponseReceived(Byte[] response)
{
    IRawRealtimeService_Unsubscribe_Response result = this.GetDtoFromBytes<IRawRealtimeService_Unsubscribe_Response>(response);

    TaskCompletionSource<RTResult> callId;

    if(this.pendingUnsubscribe.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in UnsubscribeResponseReceived"));
        }
    }
}
public Task<RTResult> Pause(Int32 subscriptionId)
{
    return this.Pause(subscriptionId, this.globalTimeout);
}
/// <summary>
/// Same shape as Unsubscribe: a subscription id goes out under index 5 and an RTResult comes back.
/// </summary>
public Task<RTResult> Pause(Int32 subscriptionId, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTResult> tcs = new TaskCompletionSource<RTResult>();

            try
            {

	IRawRealtimeService_Pause_Request requestDto = new IRawRealtimeService_Pause_Request();

	// Only the subscription id and call id are sent.
	requestDto.subscriptionId = subscriptionId;

requestDto.CallId = callId;

                // pendingPause holds the call until OnPauseResponseReceived, the catch block or
                // the faulted continuation removes it.
                if (this.pendingPause.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_Pause_Request>(IndexOf_Pause, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                if(this.pendingPause.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // A Pause that gets no reply before the timeout surfaces as a faulted task carrying a
            // CommunicationException.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                    if (!this.pendingPause.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.Pause() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.Pause() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.Pause() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Matches the reply to its Pause call by CallId, then completes it with the converted RTResult or
/// null.
/// </summary>
private void OnPauseResponseReceived(Byte[] response)
{
    IRawRealtimeService_Pause_Response result = this.GetDtoFromBytes<IRawRealtimeService_Pause_Response>(response);

    TaskCompletionSource<RTResult> callId;

    if(this.pendingPause.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in PauseResponseReceived"));
        }
    }
}
public Task<RTResult> Resume(Int32 subscriptionId)
{
    return this.Resume(subscriptionId, this.globalTimeout);
}
/// <summary>
/// Counterpart of Pause. It is posted under index 6 and tracked in pendingResume.
/// </summary>
public Task<RTResult> Resume(Int32 subscriptionId, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTResult> tcs = new TaskCompletionSource<RTResult>();

            try
            {

	IRawRealtimeService_Resume_Request requestDto = new IRawRealtimeService_Resume_Request();

	requestDto.subscriptionId = subscriptionId;

requestDto.CallId = callId;

                // Kept in pendingResume only, so Pause and Resume calls made at the same time
                // never complete each other's tasks.
                if (this.pendingResume.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_Resume_Request>(IndexOf_Resume, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                if(this.pendingResume.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // Outcome mapping is identical to Pause; callers tell the two apart by the method name
            // in the exception message.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                    if (!this.pendingResume.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.Resume() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.Resume() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.Resume() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Completes a Resume call once the entry with the reply's CallId has been claimed.
/// </summary>
private void OnResumeResponseReceived(Byte[] response)
{
    IRawRealtimeService_Resume_Response result = this.GetDtoFromBytes<IRawRealtimeService_Resume_Response>(response);

    TaskCompletionSource<RTResult> callId;

    if(this.pendingResume.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in ResumeResponseReceived"));
        }
    }
}
public Task<Boolean> IsPaused(Int32 subscriptionId)
{
    return this.IsPaused(subscriptionId, this.globalTimeout);
}
/// <summary>
/// Asks whether a subscription is paused and returns Task&lt;Boolean&gt;. The request goes out
/// under index 7.
/// </summary>
public Task<Boolean> IsPaused(Int32 subscriptionId, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<Boolean> tcs = new TaskCompletionSource<Boolean>();

            try
            {

	IRawRealtimeService_IsPaused_Request requestDto = new IRawRealtimeService_IsPaused_Request();

	requestDto.subscriptionId = subscriptionId;

requestDto.CallId = callId;

                // Registered in pendingIsPaused, whose values are TaskCompletionSource<Boolean>,
                // so the handler sets the bool directly.
                if (this.pendingIsPaused.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_IsPaused_Request>(IndexOf_IsPaused, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<Boolean> value = new TaskCompletionSource<Boolean>();
                if(this.pendingIsPaused.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // A Boolean result cannot be null, so a completed call always yields true or false.
            // Failures show up only as CommunicationException.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<Boolean>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<Boolean> value = new TaskCompletionSource<Boolean>();
                    if (!this.pendingIsPaused.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.IsPaused() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.IsPaused() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.IsPaused() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    // false here means the service answered false, not that the call failed.
                    return t.Result;
                }
            });

}

/// <summary>
/// The reply's Result is a plain Boolean, set with no DTO conversion and no null check.
/// </summary>
private void OnIsPausedResponseReceived(Byte[] response)
{
    IRawRealtimeService_IsPaused_Response result = this.GetDtoFromBytes<IRawRealtimeService_IsPaused_Response>(response);

    TaskCompletionSource<Boolean> callId;

    // As in the RemoveClientListener handler, lookup and completion share one condition. A false
    // from TrySetResult means the task had already finished.
    if(this.pendingIsPaused.TryRemove(result.CallId, out callId) && !callId.TrySetResult(result.Result))
    {
        Logger.Warn((m) => m("Cannot set result in IsPausedResponseReceived"));
    }
}
public Task<RTResult> AddFieldNames(Int32 subscriptionId,  String[] fieldName)
{
    return this.AddFieldNames(subscriptionId, fieldName, this.globalTimeout);
}
/// <summary>
/// Sends a subscription id and an array of field names under index 8. The array is not copied or
/// checked, so null or empty arrays are sent as given.
/// </summary>
public Task<RTResult> AddFieldNames(Int32 subscriptionId,  String[] fieldName, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTResult> tcs = new TaskCompletionSource<RTResult>();

            try
            {

	IRawRealtimeService_AddFieldNames_Request requestDto = new IRawRealtimeService_AddFieldNames_Request();

	requestDto.subscriptionId = subscriptionId;
	// The DTO keeps a reference to the caller's array rather than a copy.
	requestDto.fieldName = fieldName;

requestDto.CallId = callId;

                // Tracked in pendingAddFieldNames so the RTResult for this call is kept apart from
                // other calls.
                if (this.pendingAddFieldNames.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_AddFieldNames_Request>(IndexOf_AddFieldNames, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                if(this.pendingAddFieldNames.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // The caller's task ends with the service's RTResult or a CommunicationException; the
            // field array plays no part in that mapping.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                    if (!this.pendingAddFieldNames.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.AddFieldNames() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.AddFieldNames() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.AddFieldNames() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Looks up the pending AddFieldNames call by CallId and completes it with the converted result.
/// </summary>
private void OnAddFieldNamesResponseReceived(Byte[] response)
{
    IRawRealtimeService_AddFieldNames_Response result = this.GetDtoFromBytes<IRawRealtimeService_AddFieldNames_Response>(response);

    TaskCompletionSource<RTResult> callId;

    if(this.pendingAddFieldNames.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in AddFieldNamesResponseReceived"));
        }
    }
}
public Task<RTResult> RemoveFieldNames(Int32 subscriptionId,  String[] fieldName)
{
    return this.RemoveFieldNames(subscriptionId, fieldName, this.globalTimeout);
}
/// <summary>
/// Mirror of AddFieldNames, under index 9 with its own map. The same array handling applies: no
/// copy and no check.
/// </summary>
public Task<RTResult> RemoveFieldNames(Int32 subscriptionId,  String[] fieldName, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTResult> tcs = new TaskCompletionSource<RTResult>();

            try
            {

	IRawRealtimeService_RemoveFieldNames_Request requestDto = new IRawRealtimeService_RemoveFieldNames_Request();

	requestDto.subscriptionId = subscriptionId;
	// Assigned by reference, as in AddFieldNames.
	requestDto.fieldName = fieldName;

requestDto.CallId = callId;

                if (this.pendingRemoveFieldNames.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_RemoveFieldNames_Request>(IndexOf_RemoveFieldNames, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                if(this.pendingRemoveFieldNames.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // Same timeout and fault handling as the other methods, with the entry removed from
            // pendingRemoveFieldNames on fault.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                    if (!this.pendingRemoveFieldNames.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.RemoveFieldNames() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.RemoveFieldNames() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.RemoveFieldNames() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Completes a RemoveFieldNames call and drops replies whose id is no longer pending.
/// </summary>
private void OnRemoveFieldNamesResponseReceived(Byte[] response)
{
    IRawRealtimeService_RemoveFieldNames_Response result = this.GetDtoFromBytes<IRawRealtimeService_RemoveFieldNames_Response>(response);

    TaskCompletionSource<RTResult> callId;

    if(this.pendingRemoveFieldNames.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in RemoveFieldNamesResponseReceived"));
        }
    }
}
public Task<RTResult> AddItems(Int32 subscriptionId,  String[] item)
{
    return this.AddItems(subscriptionId, item, this.globalTimeout);
}
/// <summary>
/// Adds item names to a subscription under index 10. The items array is handed to the DTO as is.
/// </summary>
public Task<RTResult> AddItems(Int32 subscriptionId,  String[] item, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTResult> tcs = new TaskCompletionSource<RTResult>();

            try
            {

	IRawRealtimeService_AddItems_Request requestDto = new IRawRealtimeService_AddItems_Request();

	requestDto.subscriptionId = subscriptionId;
	requestDto.item = item;

requestDto.CallId = callId;

                // The entry is added first, then the request is posted; if TryAdd returns false,
                // nothing is posted.
                if (this.pendingAddItems.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_AddItems_Request>(IndexOf_AddItems, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                if(this.pendingAddItems.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // The value seen by the caller comes from OnAddItemsResponseReceived through tcs.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                    if (!this.pendingAddItems.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.AddItems() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.AddItems() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.AddItems() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Converts the reply for an AddItems call and completes the matching task.
/// </summary>
private void OnAddItemsResponseReceived(Byte[] response)
{
    IRawRealtimeService_AddItems_Response result = this.GetDtoFromBytes<IRawRealtimeService_AddItems_Response>(response);

    TaskCompletionSource<RTResult> callId;

    if(this.pendingAddItems.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in AddItemsResponseReceived"));
        }
    }
}
public Task<RTResult> RemoveItems(Int32 subscriptionId,  String[] item)
{
    return this.RemoveItems(subscriptionId, item, this.globalTimeout);
}
/// <summary>
/// Counterpart of AddItems under index 11, tracked in pendingRemoveItems.
/// </summary>
public Task<RTResult> RemoveItems(Int32 subscriptionId,  String[] item, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTResult> tcs = new TaskCompletionSource<RTResult>();

            try
            {

	IRawRealtimeService_RemoveItems_Request requestDto = new IRawRealtimeService_RemoveItems_Request();

	requestDto.subscriptionId = subscriptionId;
	requestDto.item = item;

requestDto.CallId = callId;

                // The request is posted only after the entry is in place, as in every other
                // method.
                if (this.pendingRemoveItems.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_RemoveItems_Request>(IndexOf_RemoveItems, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                if(this.pendingRemoveItems.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // Fault and cancel handling follow the same pattern, naming RemoveItems in the
            // messages.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                    if (!this.pendingRemoveItems.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.RemoveItems() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.RemoveItems() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.RemoveItems() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Completes the RemoveItems call whose id matches the reply.
/// </summary>
private void OnRemoveItemsResponseReceived(Byte[] response)
{
    IRawRealtimeService_RemoveItems_Response result = this.GetDtoFromBytes<IRawRealtimeService_RemoveItems_Response>(response);

    TaskCompletionSource<RTResult> callId;

    if(this.pendingRemoveItems.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in RemoveItemsResponseReceived"));
        }
    }
}
public Task<RTSubscriptionResult> SubscribeOrderBook(RawOrderBookRequest subscriptionRequest, Stubs.IRawOrderBookSubscriptionCallback subscriptionCallback)
{
    return this.SubscribeOrderBook(subscriptionRequest, subscriptionCallback, this.globalTimeout);
}
/// <summary>
/// Starts an order book subscription under index 12. The request is converted by
/// RawOrderBookRequestDTO, and the callback id is built by
/// RawOrderBookSubscriptionCallbackStubImpl.
/// </summary>
public Task<RTSubscriptionResult> SubscribeOrderBook(RawOrderBookRequest subscriptionRequest, Stubs.IRawOrderBookSubscriptionCallback subscriptionCallback, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTSubscriptionResult> tcs = new TaskCompletionSource<RTSubscriptionResult>();

            try
            {

	IRawRealtimeService_SubscribeOrderBook_Request requestDto = new IRawRealtimeService_SubscribeOrderBook_Request();

	// A null order book request is sent as null, like the other subscribe variants.
	requestDto.subscriptionRequest = subscriptionRequest == null ? null : RawOrderBookRequestDTO.CreateDTOObjectFromAPIObject(subscriptionRequest);

	// This callback uses the stub class for IRawOrderBookSubscriptionCallback, not the realtime
	// one used by Subscribe.
	String subscriptionCallback_ProxyStubId = RawOrderBookSubscriptionCallbackStubImpl.GetStubIdForImplementation(subscriptionCallback, this.Bus, this.ProxyRemoteInfraServices, this.StubLocalInfraServices);
	requestDto.subscriptionCallback_ProxyStubId = subscriptionCallback_ProxyStubId;

requestDto.CallId = callId;

                // Registered in pendingSubscribeOrderBook, so its reply is handled apart from the
                // other subscribe variants.
                if (this.pendingSubscribeOrderBook.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_SubscribeOrderBook_Request>(IndexOf_SubscribeOrderBook, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTSubscriptionResult> value = new TaskCompletionSource<RTSubscriptionResult>();
                if(this.pendingSubscribeOrderBook.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // The result type is RTSubscriptionResult, as for Subscribe; only the request and
            // callback types differ.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTSubscriptionResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTSubscriptionResult> value = new TaskCompletionSource<RTSubscriptionResult>();
                    if (!this.pendingSubscribeOrderBook.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.SubscribeOrderBook() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.SubscribeOrderBook() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.SubscribeOrderBook() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Converts the order book reply's result DTO and completes the waiting call.
/// </summary>
private void OnSubscribeOrderBookResponseReceived(Byte[] response)
{
    IRawRealtimeService_SubscribeOrderBook_Response result = this.GetDtoFromBytes<IRawRealtimeService_SubscribeOrderBook_Response>(response);

    TaskCompletionSource<RTSubscriptionResult> callId;

    if(this.pendingSubscribeOrderBook.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in SubscribeOrderBookResponseReceived"));
        }
    }
}
public Task<RTSubscriptionResult> SubscribeGenericMessage(RawGenericMessageRequest subscriptionRequest, Stubs.IRawGenericMessageSubscriptionCallback genericMessageCallback)
{
    return this.SubscribeGenericMessage(subscriptionRequest, genericMessageCallback, this.globalTimeout);
}
/// <summary>
/// Subscribes to generic messages under index 13. The request is converted by
/// RawGenericMessageRequestDTO, and the callback goes by an id from
/// RawGenericMessageSubscriptionCallbackStubImpl.
/// </summary>
public Task<RTSubscriptionResult> SubscribeGenericMessage(RawGenericMessageRequest subscriptionRequest, Stubs.IRawGenericMessageSubscriptionCallback genericMessageCallback, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTSubscriptionResult> tcs = new TaskCompletionSource<RTSubscriptionResult>();

            try
            {

	IRawRealtimeService_SubscribeGenericMessage_Request requestDto = new IRawRealtimeService_SubscribeGenericMessage_Request();

	requestDto.subscriptionRequest = subscriptionRequest == null ? null : RawGenericMessageRequestDTO.CreateDTOObjectFromAPIObject(subscriptionRequest);

	// The callback parameter is named genericMessageCallback, and the DTO field uses that name
	// too.
	String genericMessageCallback_ProxyStubId = RawGenericMessageSubscriptionCallbackStubImpl.GetStubIdForImplementation(genericMessageCallback, this.Bus, this.ProxyRemoteInfraServices, this.StubLocalInfraServices);
	requestDto.genericMessageCallback_ProxyStubId = genericMessageCallback_ProxyStubId;

requestDto.CallId = callId;

                // Tracked in pendingSubscribeGenericMessage until a reply, the catch block or a
                // fault removes it.
                if (this.pendingSubscribeGenericMessage.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_SubscribeGenericMessage_Request>(IndexOf_SubscribeGenericMessage, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTSubscriptionResult> value = new TaskCompletionSource<RTSubscriptionResult>();
                if(this.pendingSubscribeGenericMessage.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // Exceptions thrown here name SubscribeGenericMessage, so a caller can tell which
            // remote call failed.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTSubscriptionResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTSubscriptionResult> value = new TaskCompletionSource<RTSubscriptionResult>();
                    if (!this.pendingSubscribeGenericMessage.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.SubscribeGenericMessage() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.SubscribeGenericMessage() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.SubscribeGenericMessage() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Completes a SubscribeGenericMessage call with the converted result, or null.
/// </summary>
private void OnSubscribeGenericMessageResponseReceived(Byte[] response)
{
    IRawRealtimeService_SubscribeGenericMessage_Response result = this.GetDtoFromBytes<IRawRealtimeService_SubscribeGenericMessage_Response>(response);

    TaskCompletionSource<RTSubscriptionResult> callId;

    if(this.pendingSubscribeGenericMessage.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in SubscribeGenericMessageResponseReceived"));
        }
    }
}
public Task<RTResult> SendGenericMessage(Int32 subscriptionId,  String messageName,  String message)
{
    return this.SendGenericMessage(subscriptionId, messageName, message, this.globalTimeout);
}
/// <summary>
/// Sends a named message on an existing subscription under index 14. messageName and message are
/// copied as strings, null included.
/// </summary>
public Task<RTResult> SendGenericMessage(Int32 subscriptionId,  String messageName,  String message, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTResult> tcs = new TaskCompletionSource<RTResult>();

            try
            {

	IRawRealtimeService_SendGenericMessage_Request requestDto = new IRawRealtimeService_SendGenericMessage_Request();

	// All three arguments go into the DTO without checks; their validation, if any, happens on the
	// receiving side.
	requestDto.subscriptionId = subscriptionId;
	requestDto.messageName = messageName;
	requestDto.message = message;

requestDto.CallId = callId;

                // The entry is registered in pendingSendGenericMessage before posting, so the
                // reply can always be matched.
                if (this.pendingSendGenericMessage.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_SendGenericMessage_Request>(IndexOf_SendGenericMessage, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                if(this.pendingSendGenericMessage.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // The RTResult from the service is the only value returned; message content is not
            // echoed back.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTResult> value = new TaskCompletionSource<RTResult>();
                    if (!this.pendingSendGenericMessage.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.SendGenericMessage() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.SendGenericMessage() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.SendGenericMessage() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Completes a SendGenericMessage call and ignores ids that are no longer pending.
/// </summary>
private void OnSendGenericMessageResponseReceived(Byte[] response)
{
    IRawRealtimeService_SendGenericMessage_Response result = this.GetDtoFromBytes<IRawRealtimeService_SendGenericMessage_Response>(response);

    TaskCompletionSource<RTResult> callId;

    if(this.pendingSendGenericMessage.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in SendGenericMessageResponseReceived"));
        }
    }
}
public Task<RTSubscriptionResult> SubscribeGenericMessageEx(RawGenericMessageRequestEx subscriptionRequest, Stubs.IRawGenericMessageSubscriptionCallbackEx genericMessageCallbackEx)
{
    return this.SubscribeGenericMessageEx(subscriptionRequest, genericMessageCallbackEx, this.globalTimeout);
}
/// <summary>
/// Subscribes with the Ex generic message request under index 15. The request is converted by
/// RawGenericMessageRequestExDTO, and the callback id comes from
/// RawGenericMessageSubscriptionCallbackExStubImpl.
/// </summary>
public Task<RTSubscriptionResult> SubscribeGenericMessageEx(RawGenericMessageRequestEx subscriptionRequest, Stubs.IRawGenericMessageSubscriptionCallbackEx genericMessageCallbackEx, TimeSpan timeout)
{

            UInt32 callId = this.CreateNewCallId();

            TaskCompletionSource<RTSubscriptionResult> tcs = new TaskCompletionSource<RTSubscriptionResult>();

            try
            {

	IRawRealtimeService_SubscribeGenericMessageEx_Request requestDto = new IRawRealtimeService_SubscribeGenericMessageEx_Request();

	// The Ex request has its own DTO converter, separate from the one used by
	// SubscribeGenericMessage.
	requestDto.subscriptionRequest = subscriptionRequest == null ? null : RawGenericMessageRequestExDTO.CreateDTOObjectFromAPIObject(subscriptionRequest);

	String genericMessageCallbackEx_ProxyStubId = RawGenericMessageSubscriptionCallbackExStubImpl.GetStubIdForImplementation(genericMessageCallbackEx, this.Bus, this.ProxyRemoteInfraServices, this.StubLocalInfraServices);
	requestDto.genericMessageCallbackEx_ProxyStubId = genericMessageCallbackEx_ProxyStubId;

requestDto.CallId = callId;

                // This is the last index in the table, and it matches the final AddMethod call in
                // the constructor.
                if (this.pendingSubscribeGenericMessageEx.TryAdd(callId, tcs))
                {
                    this.PostDto<IRawRealtimeService_SubscribeGenericMessageEx_Request>(IndexOf_SubscribeGenericMessageEx, requestDto);
                }
            }
            catch (Exception e)
            {
                Logger.Error((m) => m("An error occured while posting DTO to wire."), e);

                TaskCompletionSource<RTSubscriptionResult> value = new TaskCompletionSource<RTSubscriptionResult>();
                if(this.pendingSubscribeGenericMessageEx.TryRemove(callId, out value))
                {
                    if(!tcs.TrySetException(e))
                    {
                        Logger.Warn((m) => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }

            // Fault handling removes the entry from pendingSubscribeGenericMessageEx before
            // throwing.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith<RTSubscriptionResult>(t =>
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<RTSubscriptionResult> value = new TaskCompletionSource<RTSubscriptionResult>();
                    if (!this.pendingSubscribeGenericMessageEx.TryRemove(callId, out value))
                    {
                        Logger.Warn((m) => m("An error occured during RawRealtimeServiceProxyImpl.SubscribeGenericMessageEx() method invocation but the associated TaskCompletionSource was not found."));
                    }

                    throw new CommunicationException("An error occured on communication layer during RawRealtimeServiceProxyImpl.SubscribeGenericMessageEx() method invocation. Please see inner exception for details.", t.Exception);
                }
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawRealtimeServiceProxyImpl.SubscribeGenericMessageEx() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });

}

/// <summary>
/// Completes a SubscribeGenericMessageEx call with the converted RTSubscriptionResult, or null.
/// </summary>
private void OnSubscribeGenericMessageExResponseReceived(Byte[] response)
{
    IRawRealtimeService_SubscribeGenericMessageEx_Response result = this.GetDtoFromBytes<IRawRealtimeService_SubscribeGenericMessageEx_Response>(response);

    TaskCompletionSource<RTSubscriptionResult> callId;

    if(this.pendingSubscribeGenericMessageEx.TryRemove(result.CallId, out callId))
    {
        if(!callId.TrySetResult(result.Result == null ? null : result.Result.ConvertToAPIObject()))
        {
            Logger.Warn((m) => m("Cannot set result in SubscribeGenericMessageExResponseReceived"));
        }
    }
}    

        /// <summary>
        /// Two proxies are equal when they target the same StubId, whatever their timeout, bus or
        /// pending calls. Null or any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            RawRealtimeServiceProxyImpl objAsRawRealtimeServiceProxyImpl = obj as RawRealtimeServiceProxyImpl;
            // The cast to Object forces a reference comparison with null, so no == overload on the
            // type is involved.
            if ((Object)objAsRawRealtimeServiceProxyImpl == null)
            {
                return false;
            }

            // Equality rests on StubId alone, which matches the hash below.
            return this.StubId == objAsRawRealtimeServiceProxyImpl.StubId;
        }

        /// <summary>
        /// Hashes the same StubId that Equals compares, so equal proxies land in the same hash
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return this.StubId.GetHashCode();
        }



    }
}
