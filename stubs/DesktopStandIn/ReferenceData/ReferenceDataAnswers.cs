// STAND-IN for the desktop application's HTTP (ReferenceData) answers: PLACEHOLDER until the reference data
// stand-in (branch rd) replaces this file; it answers every request with HTTP 501.
using CyvaVio.Eikon.Ipc;

namespace DesktopStandIn
{
    /// <summary>
    /// Placeholder answers to the SDK's HTTP requests.
    /// </summary>
    public static class ReferenceDataAnswers
    {
        /// <summary>HTTP 501 for the request.</summary>
        public static HttpResponsePayload Answer(HttpRequestPayload request)
        {
            return new HttpResponsePayload { RequestId = request.RequestId, HttpStatus = 501, Body = "{\"error\":\"not served yet\"}" };
        }
    }
}
