namespace CyvaVio.Eikon.Ipc.Infra.Stubs
{
    /// <summary>
    /// The remoting services as their implementation sees them (served by <see cref="RemotingServicesStubImpl"/>,
    /// implemented by the local <see cref="ManagedInfra.IStubManager"/>).
    /// </summary>
    public interface IRemotingServices
    {
        /// <summary>A proxy to the local stub <paramref name="proxyStubID"/> was destroyed on the other side.</summary>
        void OnProxyDestroyed(string proxyStubID);
    }
}
