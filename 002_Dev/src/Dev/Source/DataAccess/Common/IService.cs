using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    /// <summary>
    ///     Contract for services.
    /// </summary>
    public interface IService
    {
        #region Properties

        /// <summary>
        ///     Gets the service's information.
        /// </summary>
        ServiceInformation ServiceInformation { get; }

        #endregion

        #region EventHandlers

        /// <summary>
        ///     Event raised when the <see cref="Common.ServiceState" /> changes.
        /// </summary>
        event EventHandler<ServiceInformationChangedEventArgs> ServiceInformationChanged;

        #endregion
    }
}
