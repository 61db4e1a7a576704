/*
 * Callback contract that receives the response payload of a raw HTTP request.
 */
namespace CyvaVio.Eikon.Ipc
{
    public interface IRawHttpRequestCallback
    {
        void OnResponseReceived(HttpResponsePayload responsePayload);
    }
}
