namespace CyvaVio.Eikon.Ipc.Infra
{
    /// <summary>
    /// The remoting services of the other side of the bus, as a caller sees them (implemented by
    /// <see cref="RemotingServicesProxyImpl"/>): the lifetime messages of the proxies.
    /// </summary>
    public interface IRemotingServices
    {
        /// <summary>Tells the side that hosts stub <paramref name="proxyStubID"/> that a proxy to it is gone (one-way).</summary>
        void OnProxyDestroyed(string proxyStubID);
    }
}
