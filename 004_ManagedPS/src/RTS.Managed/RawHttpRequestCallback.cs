/*
 * Single-method callback contract that receives one HTTP response payload per call.
 */
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.Stubs
{
    public interface IRawHttpRequestCallback
    {
        void OnResponseReceived(HttpResponsePayload responsePayload);
    }
}
