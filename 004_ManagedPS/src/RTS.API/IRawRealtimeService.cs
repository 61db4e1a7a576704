using System.Linq;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.Stubs
{
	/// <summary>
	/// Realtime client instance
	/// </summary>
	public interface IRawRealtimeService
	{
		/// <summary>
		/// Set the listener for this client instance. Must be called before usage of subscription logic. 
		/// </summary>
		RTResult SetClientListener(CyvaVio.Eikon.Ipc.IRawRealtimeServiceCallback serviceCallback);
		
		/// <summary>
		/// Removes the listener. After that SetClientListener method might be called again.
		/// </summary>
		void RemoveClientListener();

		/// <summary>
		/// Subscribe for a set of RICs with the specified request parameters
		/// </summary>
		RTSubscriptionResult Subscribe(RawRealtimeRequest subscriptionRequest, CyvaVio.Eikon.Ipc.IRawRealtimeSubscriptionCallback subscriptionCallback);

		/// <summary>
		/// Extended version of subscribe that adds status list evolution type response
		/// </summary>
		RTSubscriptionResult SubscribeEx(RawRealtimeRequest subscriptionRequest, CyvaVio.Eikon.Ipc.IRawRealtimeSubscriptionCallbackEx subscriptionCallbackEx);

		/// <summary>
		///  Unsubscribe from stream
		/// </summary>
		RTResult Unsubscribe(int subscriptionId);

		/// <summary>
		///  Pause stream
		/// </summary>
		RTResult Pause(int subscriptionId);

		/// <summary>
		///  Resume stream
		/// </summary>
		RTResult Resume(int subscriptionId);

		/// <summary>
		///  Check if the stream is paused
		/// </summary>
		bool IsPaused(int subscriptionId);

		/// <summary>
		/// Add fields to the specified subscription
		/// </summary>
		RTResult AddFieldNames(int subscriptionId, string[] fieldName);

		/// <summary>
		/// Remove fields from the specified subscription
		/// </summary>
		RTResult RemoveFieldNames(int subscriptionId, string[] fieldName);

		/// <summary>
		/// Add items to the specified subscription
		/// </summary>
		RTResult AddItems(int subscriptionId, string[] item);

		/// <summary>
		/// Remove items from the specified subscription
		/// </summary>
		RTResult RemoveItems(int subscriptionId, string[] item);

		/// <summary>
		/// Subscribe for Market Depth data of the instrument with the specified RIC
		/// </summary>
		RTSubscriptionResult SubscribeOrderBook(RawOrderBookRequest subscriptionRequest, CyvaVio.Eikon.Ipc.IRawOrderBookSubscriptionCallback subscriptionCallback);

		/// <summary>
		/// Subscribe for Generic Message data of the instrument with the specified RIC
		/// </summary>
		RTSubscriptionResult SubscribeGenericMessage(RawGenericMessageRequest subscriptionRequest, CyvaVio.Eikon.Ipc.IRawGenericMessageSubscriptionCallback genericMessageCallback);

		/// <summary>
		/// Send a GenericMessage to the Chain socket
		/// </summary>
		RTResult SendGenericMessage(int subscriptionId, string messageName, string message);

		/// <summary>
		/// Subscribe to session layer module (OMM, SSL).
		/// </summary>
		/// <param name="subscriptionRequest">Information about the session module item</param>
		/// <param name="genericMessageCallbackEx">Interface to communicate with the client</param>
		/// <returns>Subscription result</returns>
		RTSubscriptionResult SubscribeGenericMessageEx(RawGenericMessageRequestEx subscriptionRequest, CyvaVio.Eikon.Ipc.IRawGenericMessageSubscriptionCallbackEx genericMessageCallbackEx);
	}
}
