using CyvaVio.Eikon.Ipc.Stubs;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    internal interface IServiceCallbackManager : IRawRealtimeSubscriptionCallback, IRawGenericMessageSubscriptionCallback
    {
        #region Methods

        /// <summary>
        ///     Starts the manager instance.
        /// </summary>
        void Start();

        /// <summary>
        ///     Stops the manager instance.
        /// </summary>
        void Stop();

        #endregion
    }
}
