/*
 * Asynchronous contract for the realtime service. A client registers or removes a service
 * listener, then opens plain, extended, order-book or generic-message subscriptions. Later calls
 * manage an open subscription through its int subscriptionId. Each of the sixteen operations comes
 * as a pair: one without and one with a caller-supplied TimeSpan timeout. Callback parameters use
 * the types in the Stubs namespace, which are distinct types from the same-named interfaces in
 * this namespace.
 */
using System.Threading.Tasks;
namespace CyvaVio.Eikon.Ipc
{
    public interface IRawRealtimeService
    {
        /// <summary>
        /// Registers a service-level callback. RemoveClientListener below takes no argument and
        /// returns a plain Task with no result value.
        /// </summary>
        Task<RTResult> SetClientListener(Stubs.IRawRealtimeServiceCallback serviceCallback);
        Task<RTResult> SetClientListener(Stubs.IRawRealtimeServiceCallback serviceCallback, System.TimeSpan timeout);
        Task RemoveClientListener();
        Task RemoveClientListener(System.TimeSpan timeout);
        /// <summary>
        /// Subscribe and SubscribeEx accept the same RawRealtimeRequest and differ only in the
        /// callback type they take.
        /// </summary>
        Task<RTSubscriptionResult> Subscribe(RawRealtimeRequest subscriptionRequest, Stubs.IRawRealtimeSubscriptionCallback subscriptionCallback);
        Task<RTSubscriptionResult> Subscribe(RawRealtimeRequest subscriptionRequest, Stubs.IRawRealtimeSubscriptionCallback subscriptionCallback, System.TimeSpan timeout);
        Task<RTSubscriptionResult> SubscribeEx(RawRealtimeRequest subscriptionRequest, Stubs.IRawRealtimeSubscriptionCallbackEx subscriptionCallbackEx);
        Task<RTSubscriptionResult> SubscribeEx(RawRealtimeRequest subscriptionRequest, Stubs.IRawRealtimeSubscriptionCallbackEx subscriptionCallbackEx, System.TimeSpan timeout);
        /// <summary>
        /// From here on, each call acts on an existing subscription picked out by its int id, apart
        /// from the two order-book and generic-message subscribe pairs further down.
        /// </summary>
        Task<RTResult> Unsubscribe(int subscriptionId);
        Task<RTResult> Unsubscribe(int subscriptionId, System.TimeSpan timeout);
        Task<RTResult> Pause(int subscriptionId);
        Task<RTResult> Pause(int subscriptionId, System.TimeSpan timeout);
        Task<RTResult> Resume(int subscriptionId);
        Task<RTResult> Resume(int subscriptionId, System.TimeSpan timeout);
        /// <summary>
        /// IsPaused answers with a bool, not an RTResult.
        /// </summary>
        Task<bool> IsPaused(int subscriptionId);
        Task<bool> IsPaused(int subscriptionId, System.TimeSpan timeout);
        /// <summary>
        /// The field and item methods take whole string arrays, despite their singular parameter
        /// names.
        /// </summary>
        Task<RTResult> AddFieldNames(int subscriptionId, string[] fieldName);
        Task<RTResult> AddFieldNames(int subscriptionId, string[] fieldName, System.TimeSpan timeout);
        Task<RTResult> RemoveFieldNames(int subscriptionId, string[] fieldName);
        Task<RTResult> RemoveFieldNames(int subscriptionId, string[] fieldName, System.TimeSpan timeout);
        Task<RTResult> AddItems(int subscriptionId, string[] item);
        Task<RTResult> AddItems(int subscriptionId, string[] item, System.TimeSpan timeout);
        Task<RTResult> RemoveItems(int subscriptionId, string[] item);
        Task<RTResult> RemoveItems(int subscriptionId, string[] item, System.TimeSpan timeout);
        Task<RTSubscriptionResult> SubscribeOrderBook(RawOrderBookRequest subscriptionRequest, Stubs.IRawOrderBookSubscriptionCallback subscriptionCallback);
        Task<RTSubscriptionResult> SubscribeOrderBook(RawOrderBookRequest subscriptionRequest, Stubs.IRawOrderBookSubscriptionCallback subscriptionCallback, System.TimeSpan timeout);
        Task<RTSubscriptionResult> SubscribeGenericMessage(RawGenericMessageRequest subscriptionRequest, Stubs.IRawGenericMessageSubscriptionCallback genericMessageCallback);
        Task<RTSubscriptionResult> SubscribeGenericMessage(RawGenericMessageRequest subscriptionRequest, Stubs.IRawGenericMessageSubscriptionCallback genericMessageCallback, System.TimeSpan timeout);
        /// <summary>
        /// Sends a named message with a string body over an existing subscription id.
        /// </summary>
        Task<RTResult> SendGenericMessage(int subscriptionId, string messageName, string message);
        Task<RTResult> SendGenericMessage(int subscriptionId, string messageName, string message, System.TimeSpan timeout);
        Task<RTSubscriptionResult> SubscribeGenericMessageEx(RawGenericMessageRequestEx subscriptionRequest, Stubs.IRawGenericMessageSubscriptionCallbackEx genericMessageCallbackEx);
        Task<RTSubscriptionResult> SubscribeGenericMessageEx(RawGenericMessageRequestEx subscriptionRequest, Stubs.IRawGenericMessageSubscriptionCallbackEx genericMessageCallbackEx, System.TimeSpan timeout);
    }
}
