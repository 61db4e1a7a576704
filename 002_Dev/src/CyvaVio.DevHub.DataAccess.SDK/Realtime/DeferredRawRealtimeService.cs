/*
 * Implements the raw realtime interface by wrapping every call in a delegate and handing it to the
 * base class's Enqueue, so none of its methods call a realtime service directly. Each delegate
 * receives a service instance and a client cookie from the base class. It ignores the cookie and
 * invokes the same-named member with the caller's arguments unchanged. The task each method
 * returns is the one Enqueue returns, so when the call runs and how its outcome reaches the caller
 * are decided by DeferredService, not here. Timeout and no-timeout overloads come in pairs and
 * differ only in whether the timeout is forwarded.
 */
using System;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Eikon.Ipc.Stubs;
using IRawGenericMessageSubscriptionCallback = CyvaVio.Eikon.Ipc.Stubs.IRawGenericMessageSubscriptionCallback;
using IRawGenericMessageSubscriptionCallbackEx = CyvaVio.Eikon.Ipc.Stubs.IRawGenericMessageSubscriptionCallbackEx;
using IRawOrderBookSubscriptionCallback = CyvaVio.Eikon.Ipc.Stubs.IRawOrderBookSubscriptionCallback;
using IRawRealtimeService = CyvaVio.Eikon.Ipc.IRawRealtimeService;
using IRawRealtimeServiceCallback = CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeServiceCallback;
using IRawRealtimeSubscriptionCallback = CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeSubscriptionCallback;
using IRawRealtimeSubscriptionCallbackEx = CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeSubscriptionCallbackEx;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
	/// <summary>
	/// The Deferred version of the raw realtime service
	/// </summary>
	internal class DeferredRawRealtimeService : DeferredService<IRawRealtimeService>, IRawRealtimeService
	{
		/// <inheritdoc/>
		public Task<RTResult> SetClientListener(IRawRealtimeServiceCallback serviceCallback)
		{
			// The listener is captured by the closure and reaches the service only when Enqueue
			// runs the delegate; the clientCookie parameter is not used here or in any other
			// method of this class.
			return Enqueue((realtimeService, clientCookie) => realtimeService.SetClientListener(serviceCallback));
		}

		/// <inheritdoc/>
		public Task<RTResult> SetClientListener(IRawRealtimeServiceCallback serviceCallback, TimeSpan timeout)
		{
			// The timeout is forwarded as given; this class does no range check, so a zero or
			// negative span reaches the service unchanged.
			return Enqueue((realtimeService, clientCookie) =>realtimeService.SetClientListener(serviceCallback, timeout));
		}

		/// <inheritdoc/>
		public Task RemoveClientListener()
		{
			// Returns a non-generic Task, matching the underlying call, which yields no result
			// value.
			return Enqueue((realtimeService, clientCookie) => realtimeService.RemoveClientListener());
		}

		/// <inheritdoc/>
		public Task RemoveClientListener(TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.RemoveClientListener(timeout));
		}

		/// <inheritdoc/>
		public Task<RTSubscriptionResult> Subscribe(RawRealtimeRequest subscriptionRequest, IRawRealtimeSubscriptionCallback subscriptionCallback)
		{
			// Request and callback objects are captured by reference, not copied, so changes the
			// caller makes to them before the delegate runs are what the service sees.
			return Enqueue((realtimeService, clientCookie) => realtimeService.Subscribe(subscriptionRequest, subscriptionCallback));
		}

		/// <inheritdoc/>
		public Task<RTSubscriptionResult> Subscribe(RawRealtimeRequest subscriptionRequest, IRawRealtimeSubscriptionCallback subscriptionCallback, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.Subscribe(subscriptionRequest, subscriptionCallback, timeout));
		}

		/// <inheritdoc/>
		public Task<RTResult> Unsubscribe(int subscriptionId)
		{
			// subscriptionId is an int copied into the closure at call time, so, unlike the array
			// arguments further down, it cannot change before the delegate runs.
			return Enqueue((realtimeService, clientCookie) => realtimeService.Unsubscribe(subscriptionId));
		}

		/// <inheritdoc/>
		public Task<RTResult> Unsubscribe(int subscriptionId, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.Unsubscribe(subscriptionId, timeout));
		}

		/// <inheritdoc/>
		public Task<RTResult> Pause(int subscriptionId)
		{
			// Pause, Resume and IsPaused each forward on their own; this class keeps no paused
			// flag, so IsPaused reports only what the inner service returns.
			return Enqueue((realtimeService, clientCookie) => realtimeService.Pause(subscriptionId));
		}

		/// <inheritdoc/>
		public Task<RTResult> Pause(int subscriptionId, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.Pause(subscriptionId, timeout));
		}

		/// <inheritdoc/>
		public Task<RTResult> Resume(int subscriptionId)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.Resume(subscriptionId));
		}

		/// <inheritdoc/>
		public Task<RTResult> Resume(int subscriptionId, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.Resume(subscriptionId, timeout));
		}

		/// <inheritdoc/>
		public Task<bool> IsPaused(int subscriptionId)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.IsPaused(subscriptionId));
		}

		/// <inheritdoc/>
		public Task<bool> IsPaused(int subscriptionId, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.IsPaused(subscriptionId, timeout));
		}

		/// <inheritdoc/>
		public Task<RTResult> AddFieldNames(int subscriptionId, string[] fieldName)
		{
			// The fieldName array reference is captured, not copied: altering its elements after
			// this call but before the delegate runs changes what is added. No null or empty check
			// is made here.
			return Enqueue((realtimeService, clientCookie) => realtimeService.AddFieldNames(subscriptionId, fieldName));
		}

		/// <inheritdoc/>
		public Task<RTResult> AddFieldNames(int subscriptionId, string[] fieldName, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.AddFieldNames(subscriptionId, fieldName, timeout));
		}

		/// <inheritdoc/>
		public Task<RTResult> RemoveFieldNames(int subscriptionId, string[] fieldName)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.RemoveFieldNames(subscriptionId, fieldName));
		}

		/// <inheritdoc/>
		public Task<RTResult> RemoveFieldNames(int subscriptionId, string[] fieldName, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.RemoveFieldNames(subscriptionId, fieldName, timeout));
		}

		/// <inheritdoc/>
		public Task<RTResult> AddItems(int subscriptionId, string[] item)
		{
			// Items are forwarded the same way as field names: the array, whether null, empty or
			// holding duplicates, reaches the service untouched.
			return Enqueue((realtimeService, clientCookie) => realtimeService.AddItems(subscriptionId, item));
		}

		/// <inheritdoc/>
		public Task<RTResult> AddItems(int subscriptionId, string[] item, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.AddItems(subscriptionId, item, timeout));
		}

		/// <inheritdoc/>
		public Task<RTResult> RemoveItems(int subscriptionId, string[] item)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.RemoveItems(subscriptionId, item));
		}

		/// <inheritdoc/>
		public Task<RTResult> RemoveItems(int subscriptionId, string[] item, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.RemoveItems(subscriptionId, item, timeout));
		}

		/// <inheritdoc/>
		public Task<RTSubscriptionResult> SubscribeOrderBook(RawOrderBookRequest subscriptionRequest, IRawOrderBookSubscriptionCallback subscriptionCallback)
		{
			// Order-book subscriptions use their own request and callback types, but they follow
			// the same forwarding pattern and result type as Subscribe.
			return Enqueue((realtimeService, clientCookie) => realtimeService.SubscribeOrderBook(subscriptionRequest, subscriptionCallback));
		}

		/// <inheritdoc/>
		public Task<RTSubscriptionResult> SubscribeOrderBook(RawOrderBookRequest subscriptionRequest, IRawOrderBookSubscriptionCallback subscriptionCallback, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.SubscribeOrderBook(subscriptionRequest, subscriptionCallback, timeout));
		}

		/// <inheritdoc/>
		public Task<RTSubscriptionResult> SubscribeEx(RawRealtimeRequest subscriptionRequest, IRawRealtimeSubscriptionCallbackEx subscriptionCallbackEx)
		{
			// The Ex variant differs from Subscribe only in the callback interface passed through;
			// both yield an RTSubscriptionResult.
			return Enqueue((realtimeService, clientCookie) => realtimeService.SubscribeEx(subscriptionRequest, subscriptionCallbackEx));
		}

		/// <inheritdoc/>
		public Task<RTSubscriptionResult> SubscribeEx(RawRealtimeRequest subscriptionRequest, IRawRealtimeSubscriptionCallbackEx subscriptionCallbackEx, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.SubscribeEx(subscriptionRequest, subscriptionCallbackEx, timeout));
		}

		/// <inheritdoc/>
		public Task<RTResult> SendGenericMessage(int subscriptionId, string messageName, string message, TimeSpan timeout)
		{
			// In this pair the timeout overload is declared first; the parameter order is still
			// subscriptionId, messageName, message, with the timeout last.
			return Enqueue((realtimeService, clientCookie) => realtimeService.SendGenericMessage(subscriptionId, messageName, message, timeout));
		}

		/// <inheritdoc/>
		public Task<RTResult> SendGenericMessage(int subscriptionId, string messageName, string message)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.SendGenericMessage(subscriptionId, messageName, message));
		}

		/// <inheritdoc/>
		public Task<RTSubscriptionResult> SubscribeGenericMessage(RawGenericMessageRequest subscriptionRequest, IRawGenericMessageSubscriptionCallback genericMessageCallback, TimeSpan timeout)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.SubscribeGenericMessage(subscriptionRequest, genericMessageCallback, timeout));
		}

		/// <inheritdoc/>
		public Task<RTSubscriptionResult> SubscribeGenericMessage(RawGenericMessageRequest subscriptionRequest, IRawGenericMessageSubscriptionCallback genericMessageCallback)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.SubscribeGenericMessage(subscriptionRequest, genericMessageCallback));
		}

		/// <inheritdoc/>
		public Task<RTSubscriptionResult> SubscribeGenericMessageEx(RawGenericMessageRequestEx subscriptionRequest, IRawGenericMessageSubscriptionCallbackEx genericMessageCallbackEx, TimeSpan timeout)
		{
			// Pairs the Ex request type with the Ex callback type; both are forwarded unchanged,
			// with the timeout last as in every timed overload.
			return Enqueue((realtimeService, clientCookie) => realtimeService.SubscribeGenericMessageEx(subscriptionRequest, genericMessageCallbackEx, timeout));
		}

		/// <inheritdoc/>
		public Task<RTSubscriptionResult> SubscribeGenericMessageEx(RawGenericMessageRequestEx subscriptionRequest, IRawGenericMessageSubscriptionCallbackEx genericMessageCallbackEx)
		{
			return Enqueue((realtimeService, clientCookie) => realtimeService.SubscribeGenericMessageEx(subscriptionRequest, genericMessageCallbackEx));
		}
	}
}
