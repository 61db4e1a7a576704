using System;
using System.Threading.Tasks;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     Controls connection to Eikon UDAP service.
    /// </summary>
    internal interface IConnection : IDisposable
    {
        #region Properties

        /// <summary>
        ///     Gets a boolean indicating if UDAP is running.
        /// </summary>
        bool IsUdapRunning
        {
            get;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Initializes the instance.
        /// </summary>
        /// <param name="connectionCallback">
        ///     The callback to be invoked when progression is made.
        /// </param>
        Task Initialize(Action<IConnectionInformation> connectionCallback);

        #endregion
    }
}
