using System.Collections.Generic;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.Stubs
{
	/// <summary>
	/// Subscription callback
	/// </summary>
	public interface IRawGenericMessageSubscriptionCallbackEx
	{
		/// <summary>
		/// Called on first time publishing
		/// </summary>
		void OnImage(int subscriptionId, RawRealtimeRecord[] records);

		/// <summary>
		/// Called on consecutive updates
		/// </summary>
		void OnUpdate(int subscriptionId, RawRealtimeRecord[] records);

		/// <summary>
		/// Called on status change
		/// </summary>
		void OnStatus(int subscriptionId, RawRealtimeStatus itemStatus);

		/// <summary>
		/// Called on messages received
		/// </summary>
		/// <param name="subscriptionId">Subscription id</param>
		/// <param name="messages">List of generic messages</param>
		void OnGenericMessage(int subscriptionId, RawGenericMessage[] messages);

		/// <summary>
		/// Receive errors.
		/// </summary>
		/// <param name="subscriptionId">Subscription id</param>
		/// <param name="errorCode">Error code</param>
		/// <param name="errorMessage">Error message</param>
		void OnGenericMessageError(int subscriptionId, int errorCode, string errorMessage);
	}
}
