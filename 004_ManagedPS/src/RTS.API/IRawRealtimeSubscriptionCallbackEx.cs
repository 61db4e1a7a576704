using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.Stubs
{
	/// <summary>
	/// Subscription callback
	/// </summary>
	public interface IRawRealtimeSubscriptionCallbackEx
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
		void OnStatusEx(int subscriptionId, RawRealtimeStatus[] itemStatuses);
	}
}
