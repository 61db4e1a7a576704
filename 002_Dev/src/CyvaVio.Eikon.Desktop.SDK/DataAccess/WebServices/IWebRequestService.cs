/*
 * Declares an internal service that sends a web request and passes the response to a callback
 * instead of returning it.
 */
using System;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.WebServices
{
    [Serializable]
    enum WebService
    {
        None,
        DataCloud,
        Udf
    }

    interface IWebRequestService : IInternalService
    {
        void WebRequest( WebRequest request, Action<WebResponse> httpResponseHandler );
    }
}
