using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    /// <summary>
    ///     Service that can defer the initialization of its inner implementation.
    /// </summary>
    /// <typeparam name="T">Service's implementation's interface.</typeparam>
    internal interface IDeferredService<in T> where T : class
    {
        /// <summary>
        ///     Tries to set the service intance.
        /// </summary>
        /// <param name="service">The service instance.</param>
        /// <param name="clientCookie">The client cookie.</param>
        /// <returns>
        ///     <c>true</c> if service was intantiate for the first time, <c>false</c> if the service instance was already set.
        /// </returns>
        bool TrySetService(T service, string clientCookie);

        /// <summary>
        ///     Tries to set the exception that occured while attempting to set the service instance.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>
        ///     <c>true</c> if exception was set for the first time, <c>false</c> if the exception was already set.
        /// </returns>
        bool TrySetException(Exception exception);
    }
}
