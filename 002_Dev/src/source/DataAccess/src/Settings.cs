using System;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    internal class Settings
    {
        /// <summary>
        /// The maximum amount of time to wait for UDA when connecting to it.
        /// </summary>
        internal static readonly TimeSpan UdaConnectionTimeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// The maximum number of times to check if UDA is in the state running
        /// </summary>
        internal static readonly int UdaRunningTryCount = 60;
        /// <summary>
        /// The minimum amount of time to wait to between checking whether UDA is in running state
        /// </summary>
        internal static readonly TimeSpan UdaRunningTry = TimeSpan.FromSeconds(3);
        /// <summary>
        /// The maximum number of times to check if UDA is alive
        /// </summary>
        internal static readonly int UdaIsAliveRetryCount = 20;
        /// <summary>
        /// The minimum amount of time to wait to between checking whether UDA is alive
        /// </summary>
        internal static readonly TimeSpan UdaIsAliveTimeout = TimeSpan.FromMilliseconds(500);
    }
}
