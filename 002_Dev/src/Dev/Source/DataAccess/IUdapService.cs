using System.Threading.Tasks;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Desktop.SDK.DataAccess.WebServices;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    internal interface IUdapService : System.IDisposable
    {
        #region Properties

        /// <summary>
        ///     Event raised when the availability of a <see cref="DataService" /> has changed.
        /// </summary>
        event System.EventHandler<ServiceInformationChangedEventArgs> ServiceInformationChanged;

        event System.EventHandler<DataServicesStateChangedEventArgs> DataServicesStateChanged;

        #endregion

        #region Methods

        /// <summary>
        ///     Add a new client hosting desktop API user application.
        /// </summary>
        /// <param name="applicationCode"> DAPI user application code, specific to desktop SDK. </param>
        /// <param name="clientVersion"> Indicates the version of the library instancing this particular client. </param>
        Task<AddClientResult> AddClient(string applicationCode, string clientVersion);

        /// <summary>
        ///     Gets the availability of the specified <see cref="DataService" />.
        /// </summary>
        /// <param name="clientCookie"> The client cookie. </param>
        /// <param name="service"> The data service. </param>
        /// <returns> The <see cref="ServiceStateResult" />. </returns>
        Task<ServiceStateResult> GetServiceState(string clientCookie, DataService service);

        /// <summary>
        ///     Indicates if UDAP is running.
        /// </summary>
        /// <returns> <c> true </c> if UDAP is running, <c> false </c> otherwise. </returns>
        Task<bool> IsAlive();

        /// <summary>
        ///     Initializes the instance.
        /// </summary>
        /// <param name="connectionCallback">
        ///     The callback to be invoked when progression is made.
        /// </param>
        Task Initialize(System.Action<IConnectionInformation> connectionCallback);

        /// <summary>
        ///     Remove the desktop API client.
        /// </summary>
        /// <param name="clientCookie"> The client cookie. </param>
        Task RemoveClient(string clientCookie);

        /// <summary>
        ///     Sends a WebRequest.
        /// </summary>
        /// <param name="clientCookie">The client cookie.</param>
        /// <param name="httpRequest">The HTTP request.</param>
        /// <param name="responseHandler">The response handler.</param>
        void WebRequest(string clientCookie, WebRequest httpRequest, System.Action<WebResponse> responseHandler);

        #endregion
    }
}
