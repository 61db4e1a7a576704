/*
 * Asynchronous contract for the client session service. AddClient takes an app code, a version and
 * a state callback, and the other calls take a string client cookie. IsAlive polls liveness, and
 * GetServiceState queries one DataService. HttpRequest returns void, so nothing comes back from
 * the call itself; a callback is set separately through SetHttpRequestListener.
 */
using System.Threading.Tasks;
namespace CyvaVio.Eikon.Ipc
{
    public interface IRawUdapService
    {
        Task<AddClientResult> AddClient(string appCode, string clientVersion, Stubs.IRawUdapServiceCallback udapServiceCallback);
        Task<AddClientResult> AddClient(string appCode, string clientVersion, Stubs.IRawUdapServiceCallback udapServiceCallback, System.TimeSpan timeout);
        Task RemoveClient(string clientCookie);
        Task RemoveClient(string clientCookie, System.TimeSpan timeout);
        Task<bool> IsAlive();
        Task<bool> IsAlive(System.TimeSpan timeout);
        Task<ServiceStateResult> GetServiceState(string clientCookie, DataService service);
        Task<ServiceStateResult> GetServiceState(string clientCookie, DataService service, System.TimeSpan timeout);
        void HttpRequest(string clientCookie, HttpRequestPayload requestPayload);
        Task<SetHttpRequestListenerResult> SetHttpRequestListener(string clientCookie, Stubs.IRawHttpRequestCallback rawHttpRequestCallback);
        Task<SetHttpRequestListenerResult> SetHttpRequestListener(string clientCookie, Stubs.IRawHttpRequestCallback rawHttpRequestCallback, System.TimeSpan timeout);
    }
}
