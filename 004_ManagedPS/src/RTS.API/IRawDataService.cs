namespace CyvaVio.Eikon.Ipc.Stubs
{
	/// <summary>
	/// Access point for all raw data services.
	/// </summary>
	public interface IRawDataService
	{
		/// <summary>
		/// Get an instance of the realtime service
		/// </summary>
		/// <param name="clientCookie">Return exactly the same instance of IRawRealtimeService for a particular clientCookie</param>
		/// <returns>Instance of IRawRealtimeService wrapper</returns>
		IRawRealtimeService GetRawRealTimeService(string clientCookie);

		/// <summary>
		/// Get an instance of the chain service
		/// </summary>
		/// <param name="clientCookie">Return exactly the same instance of IRawChainService for a particular clientCookie</param>
		/// <returns>Instance of IRawChainService wrapper</returns>
		IRawChainService GetRawChainService(string clientCookie);
	}
}
