using System.Threading.Tasks;

namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    /// <summary>
    ///     Contract for internal services.
    /// </summary>
    internal interface IInternalService : IService
    {
        #region Methods

        /// <summary>
        ///     Initializes the service asynchrnously using the specified client cookie.
        /// </summary>
        /// <param name="clientCookie"> The client cookie. </param>
        Task InitializeAsync(string clientCookie);

        #endregion
    }
}
