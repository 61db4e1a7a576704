using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.Stubs
{
	public interface IRawUdapService
	{
		AddClientResult AddClient(string appCode, string clientVersion, CyvaVio.Eikon.Ipc.IRawUdapServiceCallback udapServiceCallback);
		
		void RemoveClient(string clientCookie);
		
		bool IsAlive();
		
		ServiceStateResult GetServiceState(string clientCookie, DataService service);
		
		/// <summary>
		/// Simple Async RPC Through Adaptiv Connect Channel
		/// </summary>
		void HttpRequest(string clientCookie, HttpRequestPayload requestPayload);
		
		/// <summary>
		/// Set HttpRequestListener
		/// </summary>
		SetHttpRequestListenerResult SetHttpRequestListener(string clientCookie, CyvaVio.Eikon.Ipc.IRawHttpRequestCallback rawHttpRequestCallback);
	}

	/// <summary>
	/// Callback related to UDAP status
	/// </summary>
	public interface IRawUdapServiceCallback
	{
		void OnUdapStateChanged(UdapServiceState state);
		
		void OnDataServiceStateChanged(ServiceStateResult serviceState);

		/// <summary>
		/// Method is used to determine if the RawUdapServiceCallback callback object is still alive (i.e the client is still running). 
		/// If the device running the client application dies or reboots, then Alive() would not be called, and managed udap will know not to use that client any longer.
		/// </summary>
		bool IsAlive();    
	}
}
