using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.Stubs
{
	public interface IRawRealtimeServiceCallback
	{
		/// <summary>
		/// Method called when the real-time service changes its state between Offline, LocalMode and Online
		/// </summary>
		void OnServiceStatusChanged(string name, string realServiceName, string description, bool isLocalContribService, bool isRealService, ServiceState state);
	}
}
