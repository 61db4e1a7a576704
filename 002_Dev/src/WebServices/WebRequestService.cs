using System;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.WebServices
{
    /// <summary>
    /// Sends web requests through UDAP's HTTP request path with the client cookie it was initialized with.
    /// </summary>
    internal class WebRequestService : IWebRequestService
    {
        #region Fields

        private readonly IUdapService udapService;
        private string clientCookie;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WebRequestService"/> class.
        /// </summary>
        /// <param name="udapService">The UDAP service the requests go through.</param>
        public WebRequestService(IUdapService udapService)
        {
            Ensure.ArgumentNotNull(udapService, "udapService");
            this.udapService = udapService;
            ServiceInformation = new ServiceInformation(ServiceState.None, "Web request service is not initialized.");
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the <see cref="ServiceInformation"/> changes.
        /// </summary>
        public event EventHandler<ServiceInformationChangedEventArgs> ServiceInformationChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the service's information.
        /// </summary>
        public ServiceInformation ServiceInformation { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Keeps the client cookie; the service is then up.
        /// </summary>
        public virtual Task InitializeAsync(string clientCookie)
        {
            this.clientCookie = clientCookie;
            ServiceInformation = new ServiceInformation(ServiceState.Up, "Web request service is running.");
            var handler = ServiceInformationChanged;
            if (handler != null)
            {
                handler(this, new ServiceInformationChangedEventArgs(ServiceInformation));
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// Sends the request; <paramref name="httpResponseHandler"/> gets the response.
        /// </summary>
        public virtual void WebRequest(WebRequest request, Action<WebResponse> httpResponseHandler)
        {
            Ensure.ArgumentNotNull(request, "request");
            Ensure.ArgumentNotNull(httpResponseHandler, "httpResponseHandler");

            udapService.WebRequest(clientCookie, request, httpResponseHandler);
        }

        #endregion
    }
}
