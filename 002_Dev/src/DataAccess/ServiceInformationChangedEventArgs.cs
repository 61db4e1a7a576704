using System;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     Carries the new <see cref="Common.ServiceInformation" /> of a service.
    /// </summary>
    public class ServiceInformationChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ServiceInformationChangedEventArgs" /> class.
        /// </summary>
        /// <param name="serviceInformation">The new service information.</param>
        public ServiceInformationChangedEventArgs(Common.ServiceInformation serviceInformation)
        {
            ServiceInformation = serviceInformation;
        }

        /// <summary>
        ///     Gets the new service information.
        /// </summary>
        public Common.ServiceInformation ServiceInformation { get; }
    }
}
