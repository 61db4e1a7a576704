namespace CyvaVio.Eikon.Ipc
{
    /// <summary>
    /// Represents the callback of the Raw Realtime Service.
    /// </summary>
    public interface IRawRealtimeServiceCallback
    {
        /// <summary>
        /// Called when the service status changes.
        /// </summary>
        /// <param name="name">Name of the service.</param>
        /// <param name="realServiceName">Real name of the service.</param>
        /// <param name="description">Description of the service.</param>
        /// <param name="isLocalContribService">Specifies if the service is a local contrib service.</param>
        /// <param name="isRealService">Specifies if the service is real service.</param>
        /// <param name="state">Indicates the operational status (Up/Down) of this service.</param>
        void OnServiceStatusChanged(string name, string realServiceName, string description, bool isLocalContribService, bool isRealService, ServiceState state);
    }
}
