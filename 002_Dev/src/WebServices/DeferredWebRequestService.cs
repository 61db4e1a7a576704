using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyvaVio.Desktop.SDK.DataAccess.WebServices
{
    /// <summary>
    /// A <see cref="WebRequestService"/> that queues the requests made before it is initialized and sends them
    /// once the client cookie is known.
    /// </summary>
    internal class DeferredWebRequestService : WebRequestService
    {
        #region Fields

        private readonly object syncRoot = new object();
        private List<Action> pendingRequests = new List<Action>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeferredWebRequestService"/> class.
        /// </summary>
        /// <param name="udapService">The UDAP service the requests go through.</param>
        public DeferredWebRequestService(IUdapService udapService)
            : base(udapService)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Keeps the client cookie, then sends the queued requests.
        /// </summary>
        public override Task InitializeAsync(string clientCookie)
        {
            var task = base.InitializeAsync(clientCookie);

            List<Action> queued;
            lock (syncRoot)
            {
                queued = pendingRequests;
                pendingRequests = null;
            }

            foreach (var send in queued ?? new List<Action>())
            {
                send();
            }

            return task;
        }

        /// <summary>
        /// Sends the request, or queues it until the service is initialized.
        /// </summary>
        public override void WebRequest(WebRequest request, Action<WebResponse> httpResponseHandler)
        {
            lock (syncRoot)
            {
                if (pendingRequests != null)
                {
                    pendingRequests.Add(() => base.WebRequest(request, httpResponseHandler));
                    return;
                }
            }

            base.WebRequest(request, httpResponseHandler);
        }

        #endregion
    }
}
