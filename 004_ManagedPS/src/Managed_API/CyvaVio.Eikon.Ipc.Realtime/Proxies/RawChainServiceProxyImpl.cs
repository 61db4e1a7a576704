/*
 * Acts as the client side of a remote chain service. Each public call builds a request DTO and
 * tags it with a fresh call id. It parks a TaskCompletionSource under that id in the dictionary
 * for that method, then posts the DTO over the bus through the base class. Replies arrive as bytes
 * at the handler registered for the same method index; the handler decodes them, removes the
 * pending entry by the call id the reply carries and completes the caller's task. The reply
 * handler, the timeout continuation and the post-failure catch all remove entries with
 * ConcurrentDictionary.TryRemove, which hands a given key to only one of them, so each pending
 * task has a single owner.
 */
namespace CyvaVio.Eikon.Ipc
{
	using Common.Logging;
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Threading.Tasks;
	using CyvaVio.Eikon.Ipc.Infra;
	using CyvaVio.Eikon.Ipc.Infra.Stubs;
	using CyvaVio.Udap.Ipc.Managed.Common;
	using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
	using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;
	using CyvaVio.UDAP.Ipc.DTO;
	using CyvaVio.UDAP.Ipc.Platform.Serializer;

	using CyvaVio.Eikon.Ipc.Stubs;

	/// <summary>
	/// Implements IRawChainService by forwarding each call to the stub named by stubId, and uses
	/// that stub id alone as the proxy's identity for Equals and GetHashCode.
	/// </summary>
	public class RawChainServiceProxyImpl : ProxyBase, IRawChainService
	{
		private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Used by every overload that takes no timeout. It is set once in the constructor, and the
		/// four-argument constructor sets it to 30 seconds.
		/// </summary>
		private readonly TimeSpan globalTimeout;

		// Method List bound to a library version
		private static readonly int IndexOf_SetClientListener = 0;
		/// <summary>
		/// These values are the first argument to PostDto, and they match the order of the
		/// AddMethod calls in the constructor: SetClientListener is registered first and posts with
		/// 0, and IsPaused is registered last and posts with 7. A constant and its registration
		/// must move together, or requests and replies are paired with the wrong method.
		/// </summary>
		private static readonly int IndexOf_RemoveClientListener = 1;
		private static readonly int IndexOf_Subscribe = 2;
		private static readonly int IndexOf_SubscribeWithExcludedRanges = 3;
		private static readonly int IndexOf_Unsubscribe = 4;
		private static readonly int IndexOf_Pause = 5;
		private static readonly int IndexOf_Resume = 6;
		private static readonly int IndexOf_IsPaused = 7;

		/// <summary>
		/// Passes the interface name, the stub id and both sets of remoting services to the base
		/// class, then registers one reply handler per remote method.
		/// </summary>
		public RawChainServiceProxyImpl(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices proxyServices, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, TimeSpan globalReceiveTimeout)
										: base(bus, proxyServices, stubServices, stubId,  "IRawChainService")
		{
			this.globalTimeout = globalReceiveTimeout;

			/* Add methods to parent dispatch : index of element corresponds to index of method in service IEDL description */
			AddMethod("SetClientListener", ProxyStubOptions.Default, OnSetClientListenerResponseReceived);
			// Each handler is an instance method, so a reply reaches the pending dictionaries of
			// the proxy that posted the request.
			AddMethod("RemoveClientListener", ProxyStubOptions.Default, OnRemoveClientListenerResponseReceived);
			AddMethod("Subscribe", ProxyStubOptions.Default, OnSubscribeResponseReceived);
			AddMethod("SubscribeWithExcludedRanges", ProxyStubOptions.Default, OnSubscribeWithExcludedRangesResponseReceived);
			AddMethod("Unsubscribe", ProxyStubOptions.Default, OnUnsubscribeResponseReceived);
			AddMethod("Pause", ProxyStubOptions.Default, OnPauseResponseReceived);
			AddMethod("Resume", ProxyStubOptions.Default, OnResumeResponseReceived);
			AddMethod("IsPaused", ProxyStubOptions.Default, OnIsPausedResponseReceived);
		}

		/// <summary>
		/// Convenience constructor that fixes the default receive timeout at 30 seconds.
		/// </summary>
		public RawChainServiceProxyImpl(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices proxyServices, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId)
										: this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30))
		{
		}

		/// <summary>
		/// Builds a new instance on every call. Two calls for the same stub id give distinct
		/// objects, yet Equals still treats them as equal because it compares stub ids only.
		/// </summary>
		public static IRawChainService GetProxyForStubID(string stubID, IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices proxyServices, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices)
		{
			IRawChainService output = new RawChainServiceProxyImpl(bus, proxyServices, stubServices, stubID);
			return output;
		}

		/// <summary>
		/// Pending calls, one dictionary per remote method, keyed by call id. An entry lives from
		/// just before its request is posted until a reply, a faulted wait or a posting failure
		/// removes it. For example, id 7 is added here, and the reply carrying CallId 7 removes it
		/// and completes the task; a second reply with 7 finds nothing and is dropped.
		/// </summary>
		private readonly ConcurrentDictionary<uint, TaskCompletionSource<RTResult>> pendingSetClientListener
							= new ConcurrentDictionary<uint, TaskCompletionSource<RTResult>>();
		/// <summary>
		/// RemoveClientListener returns no value, so its entries are typed object and always
		/// complete with null.
		/// </summary>
		private readonly ConcurrentDictionary<uint, TaskCompletionSource<object>> pendingRemoveClientListener
							= new ConcurrentDictionary<uint, TaskCompletionSource<object>>();
		private readonly ConcurrentDictionary<uint, TaskCompletionSource<RTSubscriptionResult>> pendingSubscribe
							= new ConcurrentDictionary<uint, TaskCompletionSource<RTSubscriptionResult>>();
		private readonly ConcurrentDictionary<uint, TaskCompletionSource<RTSubscriptionResult>> pendingSubscribeWithExcludedRanges
							= new ConcurrentDictionary<uint, TaskCompletionSource<RTSubscriptionResult>>();
		private readonly ConcurrentDictionary<uint, TaskCompletionSource<RTResult>> pendingUnsubscribe
							= new ConcurrentDictionary<uint, TaskCompletionSource<RTResult>>();
		private readonly ConcurrentDictionary<uint, TaskCompletionSource<RTResult>> pendingPause
							= new ConcurrentDictionary<uint, TaskCompletionSource<RTResult>>();
		private readonly ConcurrentDictionary<uint, TaskCompletionSource<RTResult>> pendingResume
							= new ConcurrentDictionary<uint, TaskCompletionSource<RTResult>>();
		/// <summary>
		/// IsPaused completes with the bool taken straight from the reply, without the conversion
		/// step the other methods use.
		/// </summary>
		private readonly ConcurrentDictionary<uint, TaskCompletionSource<bool>> pendingIsPaused
							= new ConcurrentDictionary<uint, TaskCompletionSource<bool>>();

		/// <summary>
		/// Default-timeout overload; the full request flow is in the overload below.
		/// </summary>
		public Task<RTResult> SetClientListener(Stubs.IRawRealtimeServiceCallback serviceCallback)
		{
			return SetClientListener(serviceCallback, globalTimeout);
		}

		/// <summary>
		/// Registers the callback as a local stub and sends its id. The returned task yields the
		/// converted RTResult, or faults with CommunicationException when the wait faults or is
		/// canceled.
		/// </summary>
		public Task<RTResult> SetClientListener(Stubs.IRawRealtimeServiceCallback serviceCallback, TimeSpan timeout)
		{
			// A fresh id per call lets concurrent calls to the same method share one dictionary
			// and still match each reply to its own caller.
			uint callId = this.CreateNewCallId();
			var tcs = new TaskCompletionSource<RTResult>();

			try
			{
			     IRawChainService_SetClientListener_Request request = new IRawChainService_SetClientListener_Request();

			     // The callback object itself is not put in the request. Only a stub id string for
			     // it is, built from this proxy's bus and infrastructure services.
			     string serviceCallbackStubId = RawRealtimeServiceCallbackStubImpl.GetStubIdForImplementation(serviceCallback, this.Bus, this.ProxyRemoteInfraServices, this.StubLocalInfraServices);
			     request.serviceCallback_ProxyStubId = serviceCallbackStubId;

				request.CallId = callId;

				// The entry is added before PostDto so that a reply arriving at once already finds
				// it. PostDto is called only when TryAdd succeeds.
				if (this.pendingSetClientListener.TryAdd(callId, tcs))
					this.PostDto(IndexOf_SetClientListener, request);
			}
			catch (Exception ex)
			{
				// If the entry is still registered, it is taken back and the caller's task is
				// faulted with the original exception, so the caller sees the posting error
				// through the continuation below.
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
				TaskCompletionSource<RTResult> tr = new TaskCompletionSource<RTResult>();
				if (this.pendingSetClientListener.TryRemove(callId, out tr))
					if (!tcs.TrySetException(ex))
						Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
			}

			// TimeoutAfter from the TaskExtensions namespace bounds the wait by timeout. The
			// continuation then maps the outcome: a fault or a cancellation becomes
			// CommunicationException, and success passes the result through unchanged.
			return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t =>
				{
					// On a fault the pending entry is removed, so a reply that comes later is
					// dropped by the handler's TryRemove. If the entry is already gone, as after a
					// posting failure, only a warning is logged.
					if (t.IsFaulted)
					{
						TaskCompletionSource<RTResult> tr = new TaskCompletionSource<RTResult>();
						if (!this.pendingSetClientListener.TryRemove(callId, out tr))
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawChainServiceProxyImpl.SetClientListener() method invocation " +
											   "but the associated TaskCompletionSource was not found."));
						// The antecedent's AggregateException is kept as the inner exception, so
						// the original cause stays reachable.
						throw new CommunicationException("An error occured on communication layer during RawChainServiceProxyImpl.SetClientListener() " +
										"method invocation. Please see inner exception for details.", t.Exception);
					}
					if (t.IsCanceled)
					{
						// A cancellation is reported without an inner exception.
						throw new CommunicationException("Method RawChainServiceProxyImpl.SetClientListener() invocation has " +
										"been canceled and did not run to completion.");
					}
					// Reached only on success. Reading Result does not block here, because the
					// antecedent task has already completed.
					return t.Result;
			});
		}

		/// <summary>
		/// Handler for index 0. It decodes the bytes, finds the caller's task by the call id in the
		/// reply and completes it. A reply whose id is no longer pending, for example after a
		/// faulted wait, is ignored without logging.
		/// </summary>
		private void OnSetClientListenerResponseReceived(byte[] response)
		{
			var dto = GetDtoFromBytes<IRawChainService_SetClientListener_Response>(response);
			TaskCompletionSource<RTResult> tr;
			// A null Result in the reply is passed on as null instead of being converted, so
			// callers must allow a null RTResult.
			if (this.pendingSetClientListener.TryRemove(dto.CallId, out tr))
				if (!tr.TrySetResult(dto.Result == null ? null : dto.Result.ConvertToAPIObject()))
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in SetClientListenerResponseReceived"));
		}

		public Task RemoveClientListener()
		{
			return RemoveClientListener(globalTimeout);
		}

		/// <summary>
		/// Follows the same register-then-post flow, with a request that carries nothing but the
		/// call id.
		/// </summary>
		public Task RemoveClientListener(TimeSpan timeout)
		{
			uint callId = this.CreateNewCallId();
			var tcs = new TaskCompletionSource<object>();

			try
			{
			     IRawChainService_RemoveClientListener_Request request = new IRawChainService_RemoveClientListener_Request();

				request.CallId = callId;

				// Registering before posting matters here too: the reply handler can only complete
				// a task it finds in the dictionary.
				if (this.pendingRemoveClientListener.TryAdd(callId, tcs))
					this.PostDto(IndexOf_RemoveClientListener, request);
			}
			catch (Exception ex)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
				TaskCompletionSource<object> tr = new TaskCompletionSource<object>();
				if (this.pendingRemoveClientListener.TryRemove(callId, out tr))
					if (!tcs.TrySetException(ex))
						Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
			}

			// The continuation returns object, and the method exposes it only as Task, so callers
			// see completion or a CommunicationException but no value.
			return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t =>
				{
					if (t.IsFaulted)
					{
						TaskCompletionSource<object> tr = new TaskCompletionSource<object>();
						if (!this.pendingRemoveClientListener.TryRemove(callId, out tr))
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawChainServiceProxyImpl.RemoveClientListener() method invocation " +
											   "but the associated TaskCompletionSource was not found."));
						throw new CommunicationException("An error occured on communication layer during RawChainServiceProxyImpl.RemoveClientListener() " +
										"method invocation. Please see inner exception for details.", t.Exception);
					}
					if (t.IsCanceled)
					{
						throw new CommunicationException("Method RawChainServiceProxyImpl.RemoveClientListener() invocation has " +
										"been canceled and did not run to completion.");
					}
					return t.Result;
			});
		}

		/// <summary>
		/// The reply is decoded only as the base DTO, because the call id is all this handler
		/// reads. The task completes with null.
		/// </summary>
		private void OnRemoveClientListenerResponseReceived(byte[] response)
		{
			var dto = GetDtoFromBytes<BaseDTO>(response);
			TaskCompletionSource<object> tr;
			if (this.pendingRemoveClientListener.TryRemove(dto.CallId, out tr))
				if (!tr.TrySetResult(null))
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in RemoveClientListenerResponseReceived"));
		}

		/// <summary>
		/// Default-timeout overload of Subscribe.
		/// </summary>
		public Task<RTSubscriptionResult> Subscribe(string chain, string service, OpenMode mode, RawChainRequestMode requestMode, Stubs.IRawChainSubscriptionCallback subscriptionCallback, Boolean skipHeader)
		{
			return Subscribe(chain, service, mode, requestMode, subscriptionCallback, skipHeader, globalTimeout);
		}

		/// <summary>
		/// Sends the chain, service, open mode, request mode, skip-header flag and the subscription
		/// callback's stub id. The reply's subscription result is converted back to the API type.
		/// </summary>
		public Task<RTSubscriptionResult> Subscribe(string chain, string service, OpenMode mode, RawChainRequestMode requestMode, Stubs.IRawChainSubscriptionCallback subscriptionCallback, Boolean skipHeader, TimeSpan timeout)
		{
			uint callId = this.CreateNewCallId();
			var tcs = new TaskCompletionSource<RTSubscriptionResult>();

			try
			{
			     IRawChainService_Subscribe_Request request = new IRawChainService_Subscribe_Request();

			     request.chain = chain;
			     request.service = service;
			     // Enum cast by underlying value: OpenMode and OpenModeDTO must keep matching
			     // numeric members, or the DTO carries a different mode.
			     request.mode = (OpenModeDTO)mode;
			     // A null request mode stays null in the DTO. Otherwise it is converted to its DTO
			     // form.
			     request.requestMode = requestMode == null ? null : RawChainRequestModeDTO.CreateDTOObjectFromAPIObject(requestMode);
			     // Same callback-to-stub-id step as in SetClientListener, applied here to the
			     // subscription callback. Only the returned id is sent.
			     string subscriptionCallbackStubId = RawChainSubscriptionCallbackStubImpl.GetStubIdForImplementation(subscriptionCallback, this.Bus, this.ProxyRemoteInfraServices, this.StubLocalInfraServices);
			     request.subscriptionCallback_ProxyStubId = subscriptionCallbackStubId;
			     request.skipHeader = skipHeader;

				request.CallId = callId;

				// Same register-then-post order as in the other methods, for the same reason.
				if (this.pendingSubscribe.TryAdd(callId, tcs))
					this.PostDto(IndexOf_Subscribe, request);
			}
			catch (Exception ex)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
				TaskCompletionSource<RTSubscriptionResult> tr = new TaskCompletionSource<RTSubscriptionResult>();
				if (this.pendingSubscribe.TryRemove(callId, out tr))
					if (!tcs.TrySetException(ex))
						Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
			}

			// Same timeout and error mapping as in SetClientListener, but it reads and clears
			// pendingSubscribe.
			return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t =>
				{
					if (t.IsFaulted)
					{
						TaskCompletionSource<RTSubscriptionResult> tr = new TaskCompletionSource<RTSubscriptionResult>();
						if (!this.pendingSubscribe.TryRemove(callId, out tr))
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawChainServiceProxyImpl.Subscribe() method invocation " +
											   "but the associated TaskCompletionSource was not found."));
						throw new CommunicationException("An error occured on communication layer during RawChainServiceProxyImpl.Subscribe() " +
										"method invocation. Please see inner exception for details.", t.Exception);
					}
					if (t.IsCanceled)
					{
						throw new CommunicationException("Method RawChainServiceProxyImpl.Subscribe() invocation has " +
										"been canceled and did not run to completion.");
					}
					return t.Result;
			});
		}

		/// <summary>
		/// Handler for index 2. It does the same lookup by call id and the same null-preserving
		/// conversion as the other handlers.
		/// </summary>
		private void OnSubscribeResponseReceived(byte[] response)
		{
			var dto = GetDtoFromBytes<IRawChainService_Subscribe_Response>(response);
			TaskCompletionSource<RTSubscriptionResult> tr;
			if (this.pendingSubscribe.TryRemove(dto.CallId, out tr))
				if (!tr.TrySetResult(dto.Result == null ? null : dto.Result.ConvertToAPIObject()))
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in SubscribeResponseReceived"));
		}

		/// <summary>
		/// Default-timeout overload; it differs from Subscribe only by the excluded ranges.
		/// </summary>
		public Task<RTSubscriptionResult> SubscribeWithExcludedRanges(string chain, string service, OpenMode mode, RawChainRequestMode requestMode, Range[] excludedRanges, Stubs.IRawChainSubscriptionCallback subscriptionCallback, Boolean skipHeader)
		{
			return SubscribeWithExcludedRanges(chain, service, mode, requestMode, excludedRanges, subscriptionCallback, skipHeader, globalTimeout);
		}

		/// <summary>
		/// Same flow as Subscribe, with an extra array of ranges converted to DTOs before sending.
		/// </summary>
		public Task<RTSubscriptionResult> SubscribeWithExcludedRanges(string chain, string service, OpenMode mode, RawChainRequestMode requestMode, Range[] excludedRanges, Stubs.IRawChainSubscriptionCallback subscriptionCallback, Boolean skipHeader, TimeSpan timeout)
		{
			uint callId = this.CreateNewCallId();
			var tcs = new TaskCompletionSource<RTSubscriptionResult>();

			try
			{
			     IRawChainService_SubscribeWithExcludedRanges_Request request = new IRawChainService_SubscribeWithExcludedRanges_Request();

			     request.chain = chain;
			     request.service = service;
			     request.mode = (OpenModeDTO)mode;
			     request.requestMode = requestMode == null ? null : RawChainRequestModeDTO.CreateDTOObjectFromAPIObject(requestMode);
			     // A null excludedRanges is sent as an empty array. Otherwise each Range maps to
			     // one RangeDTO in the same order, so two ranges give a two-element array. ToArray
			     // runs the conversion now, so a conversion error is thrown inside this try block.
			     request.excludedRanges = (excludedRanges ?? Enumerable.Empty<Range>()).Select(dto => RangeDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
			     string subscriptionCallbackStubId = RawChainSubscriptionCallbackStubImpl.GetStubIdForImplementation(subscriptionCallback, this.Bus, this.ProxyRemoteInfraServices, this.StubLocalInfraServices);
			     request.subscriptionCallback_ProxyStubId = subscriptionCallbackStubId;
			     request.skipHeader = skipHeader;

				request.CallId = callId;

				// This method has its own dictionary, separate from plain Subscribe, so lookups
				// never cross between the two even though both complete with RTSubscriptionResult.
				if (this.pendingSubscribeWithExcludedRanges.TryAdd(callId, tcs))
					this.PostDto(IndexOf_SubscribeWithExcludedRanges, request);
			}
			catch (Exception ex)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
				TaskCompletionSource<RTSubscriptionResult> tr = new TaskCompletionSource<RTSubscriptionResult>();
				if (this.pendingSubscribeWithExcludedRanges.TryRemove(callId, out tr))
					if (!tcs.TrySetException(ex))
						Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
			}

			return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t =>
				{
					if (t.IsFaulted)
					{
						TaskCompletionSource<RTSubscriptionResult> tr = new TaskCompletionSource<RTSubscriptionResult>();
						if (!this.pendingSubscribeWithExcludedRanges.TryRemove(callId, out tr))
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawChainServiceProxyImpl.SubscribeWithExcludedRanges() method invocation " +
											   "but the associated TaskCompletionSource was not found."));
						throw new CommunicationException("An error occured on communication layer during RawChainServiceProxyImpl.SubscribeWithExcludedRanges() " +
										"method invocation. Please see inner exception for details.", t.Exception);
					}
					if (t.IsCanceled)
					{
						throw new CommunicationException("Method RawChainServiceProxyImpl.SubscribeWithExcludedRanges() invocation has " +
										"been canceled and did not run to completion.");
					}
					return t.Result;
			});
		}

		/// <summary>
		/// Handler for index 3. It clears entries only from pendingSubscribeWithExcludedRanges.
		/// </summary>
		private void OnSubscribeWithExcludedRangesResponseReceived(byte[] response)
		{
			var dto = GetDtoFromBytes<IRawChainService_SubscribeWithExcludedRanges_Response>(response);
			TaskCompletionSource<RTSubscriptionResult> tr;
			if (this.pendingSubscribeWithExcludedRanges.TryRemove(dto.CallId, out tr))
				if (!tr.TrySetResult(dto.Result == null ? null : dto.Result.ConvertToAPIObject()))
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in SubscribeWithExcludedRangesResponseReceived"));
		}

		/// <summary>
		/// Default-timeout overload of Unsubscribe.
		/// </summary>
		public Task<RTResult> Unsubscribe(Int32 subscriptionId)
		{
			return Unsubscribe(subscriptionId, globalTimeout);
		}

		/// <summary>
		/// Sends only the subscription id, passed on as given. The reply's RTResult reaches the
		/// caller converted, or null if the reply held none.
		/// </summary>
		public Task<RTResult> Unsubscribe(Int32 subscriptionId, TimeSpan timeout)
		{
			uint callId = this.CreateNewCallId();
			var tcs = new TaskCompletionSource<RTResult>();

			try
			{
			     IRawChainService_Unsubscribe_Request request = new IRawChainService_Unsubscribe_Request();

			     request.subscriptionId = subscriptionId;

				request.CallId = callId;

				if (this.pendingUnsubscribe.TryAdd(callId, tcs))
					this.PostDto(IndexOf_Unsubscribe, request);
			}
			catch (Exception ex)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
				TaskCompletionSource<RTResult> tr = new TaskCompletionSource<RTResult>();
				if (this.pendingUnsubscribe.TryRemove(callId, out tr))
					if (!tcs.TrySetException(ex))
						Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
			}

			return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t =>
				{
					if (t.IsFaulted)
					{
						TaskCompletionSource<RTResult> tr = new TaskCompletionSource<RTResult>();
						if (!this.pendingUnsubscribe.TryRemove(callId, out tr))
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawChainServiceProxyImpl.Unsubscribe() method invocation " +
											   "but the associated TaskCompletionSource was not found."));
						throw new CommunicationException("An error occured on communication layer during RawChainServiceProxyImpl.Unsubscribe() " +
										"method invocation. Please see inner exception for details.", t.Exception);
					}
					if (t.IsCanceled)
					{
						throw new CommunicationException("Method RawChainServiceProxyImpl.Unsubscribe() invocation has " +
										"been canceled and did not run to completion.");
					}
					return t.Result;
			});
		}

		/// <summary>
		/// Handler for index 4. It clears and completes entries from pendingUnsubscribe only.
		/// </summary>
		private void OnUnsubscribeResponseReceived(byte[] response)
		{
			var dto = GetDtoFromBytes<IRawChainService_Unsubscribe_Response>(response);
			TaskCompletionSource<RTResult> tr;
			if (this.pendingUnsubscribe.TryRemove(dto.CallId, out tr))
				if (!tr.TrySetResult(dto.Result == null ? null : dto.Result.ConvertToAPIObject()))
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in UnsubscribeResponseReceived"));
		}

		/// <summary>
		/// Default-timeout overload of Pause.
		/// </summary>
		public Task<RTResult> Pause(Int32 subscriptionId)
		{
			return Pause(subscriptionId, globalTimeout);
		}

		/// <summary>
		/// Same single-field request as Unsubscribe, posted under index 5 and tracked in
		/// pendingPause.
		/// </summary>
		public Task<RTResult> Pause(Int32 subscriptionId, TimeSpan timeout)
		{
			uint callId = this.CreateNewCallId();
			var tcs = new TaskCompletionSource<RTResult>();

			try
			{
			     IRawChainService_Pause_Request request = new IRawChainService_Pause_Request();

			     request.subscriptionId = subscriptionId;

				request.CallId = callId;

				if (this.pendingPause.TryAdd(callId, tcs))
					this.PostDto(IndexOf_Pause, request);
			}
			catch (Exception ex)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
				TaskCompletionSource<RTResult> tr = new TaskCompletionSource<RTResult>();
				if (this.pendingPause.TryRemove(callId, out tr))
					if (!tcs.TrySetException(ex))
						Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
			}

			// Same fault and cancellation mapping as the other methods. The exception message
			// names Pause so that the failing call can be told apart in logs.
			return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t =>
				{
					if (t.IsFaulted)
					{
						TaskCompletionSource<RTResult> tr = new TaskCompletionSource<RTResult>();
						if (!this.pendingPause.TryRemove(callId, out tr))
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawChainServiceProxyImpl.Pause() method invocation " +
											   "but the associated TaskCompletionSource was not found."));
						throw new CommunicationException("An error occured on communication layer during RawChainServiceProxyImpl.Pause() " +
										"method invocation. Please see inner exception for details.", t.Exception);
					}
					if (t.IsCanceled)
					{
						throw new CommunicationException("Method RawChainServiceProxyImpl.Pause() invocation has " +
										"been canceled and did not run to completion.");
					}
					return t.Result;
			});
		}

		/// <summary>
		/// Handler for index 5. It completes the Pause caller with the converted result, or with
		/// null when the reply holds none.
		/// </summary>
		private void OnPauseResponseReceived(byte[] response)
		{
			var dto = GetDtoFromBytes<IRawChainService_Pause_Response>(response);
			TaskCompletionSource<RTResult> tr;
			if (this.pendingPause.TryRemove(dto.CallId, out tr))
				if (!tr.TrySetResult(dto.Result == null ? null : dto.Result.ConvertToAPIObject()))
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in PauseResponseReceived"));
		}

		/// <summary>
		/// Default-timeout overload of Resume.
		/// </summary>
		public Task<RTResult> Resume(Int32 subscriptionId)
		{
			return Resume(subscriptionId, globalTimeout);
		}

		/// <summary>
		/// Same single-field request shape as Pause, posted under index 6 and tracked in
		/// pendingResume.
		/// </summary>
		public Task<RTResult> Resume(Int32 subscriptionId, TimeSpan timeout)
		{
			uint callId = this.CreateNewCallId();
			var tcs = new TaskCompletionSource<RTResult>();

			try
			{
			     IRawChainService_Resume_Request request = new IRawChainService_Resume_Request();

			     request.subscriptionId = subscriptionId;

				request.CallId = callId;

				if (this.pendingResume.TryAdd(callId, tcs))
					this.PostDto(IndexOf_Resume, request);
			}
			catch (Exception ex)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
				TaskCompletionSource<RTResult> tr = new TaskCompletionSource<RTResult>();
				if (this.pendingResume.TryRemove(callId, out tr))
					if (!tcs.TrySetException(ex))
						Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
			}

			return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t =>
				{
					if (t.IsFaulted)
					{
						TaskCompletionSource<RTResult> tr = new TaskCompletionSource<RTResult>();
						if (!this.pendingResume.TryRemove(callId, out tr))
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawChainServiceProxyImpl.Resume() method invocation " +
											   "but the associated TaskCompletionSource was not found."));
						throw new CommunicationException("An error occured on communication layer during RawChainServiceProxyImpl.Resume() " +
										"method invocation. Please see inner exception for details.", t.Exception);
					}
					if (t.IsCanceled)
					{
						throw new CommunicationException("Method RawChainServiceProxyImpl.Resume() invocation has " +
										"been canceled and did not run to completion.");
					}
					return t.Result;
			});
		}

		/// <summary>
		/// Handler for index 6. It uses the same call-id lookup and null-preserving conversion.
		/// </summary>
		private void OnResumeResponseReceived(byte[] response)
		{
			var dto = GetDtoFromBytes<IRawChainService_Resume_Response>(response);
			TaskCompletionSource<RTResult> tr;
			if (this.pendingResume.TryRemove(dto.CallId, out tr))
				if (!tr.TrySetResult(dto.Result == null ? null : dto.Result.ConvertToAPIObject()))
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in ResumeResponseReceived"));
		}

		/// <summary>
		/// Default-timeout overload of IsPaused.
		/// </summary>
		public Task<Boolean> IsPaused(Int32 subscriptionId)
		{
			return IsPaused(subscriptionId, globalTimeout);
		}

		/// <summary>
		/// Posted under index 7. Unlike the other methods, its task carries a plain bool, so a
		/// successful reply cannot yield null.
		/// </summary>
		public Task<Boolean> IsPaused(Int32 subscriptionId, TimeSpan timeout)
		{
			uint callId = this.CreateNewCallId();
			var tcs = new TaskCompletionSource<Boolean>();

			try
			{
			     IRawChainService_IsPaused_Request request = new IRawChainService_IsPaused_Request();

			     request.subscriptionId = subscriptionId;

				request.CallId = callId;

				if (this.pendingIsPaused.TryAdd(callId, tcs))
					this.PostDto(IndexOf_IsPaused, request);
			}
			catch (Exception ex)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
				TaskCompletionSource<Boolean> tr = new TaskCompletionSource<Boolean>();
				if (this.pendingIsPaused.TryRemove(callId, out tr))
					if (!tcs.TrySetException(ex))
						Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
			}

			return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t =>
				{
					if (t.IsFaulted)
					{
						TaskCompletionSource<Boolean> tr = new TaskCompletionSource<Boolean>();
						if (!this.pendingIsPaused.TryRemove(callId, out tr))
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawChainServiceProxyImpl.IsPaused() method invocation " +
											   "but the associated TaskCompletionSource was not found."));
						throw new CommunicationException("An error occured on communication layer during RawChainServiceProxyImpl.IsPaused() " +
										"method invocation. Please see inner exception for details.", t.Exception);
					}
					if (t.IsCanceled)
					{
						throw new CommunicationException("Method RawChainServiceProxyImpl.IsPaused() invocation has " +
										"been canceled and did not run to completion.");
					}
					return t.Result;
			});
		}

		/// <summary>
		/// Handler for index 7. The bool is set directly, and if the entry is already gone the
		/// reply is dropped without a warning.
		/// </summary>
		private void OnIsPausedResponseReceived(byte[] response)
		{
			var dto = GetDtoFromBytes<IRawChainService_IsPaused_Response>(response);
			TaskCompletionSource<Boolean> tr;
			if (this.pendingIsPaused.TryRemove(dto.CallId, out tr))
				if (!tr.TrySetResult(dto.Result))
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in IsPausedResponseReceived"));
		}

		/// <summary>
		/// Equality depends on the stub id only: two separately built proxies for the same stub are
		/// equal, and any object that is not this proxy type is unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			var other = obj as RawChainServiceProxyImpl;
			if (other == null)
				return false;

			return (this.StubId == other.StubId);
		}

		/// <summary>
		/// Hashes the same field that Equals compares, so equal proxies fall into the same bucket
		/// in hashed collections.
		/// </summary>
		public override int GetHashCode()
		{
			return this.StubId.GetHashCode();
		}
	}
}
