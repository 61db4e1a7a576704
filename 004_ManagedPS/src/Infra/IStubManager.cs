namespace CyvaVio.Eikon.Ipc.ManagedInfra
{
    /// <summary>
    /// The registry of the stubs hosted by this process, with the number of remote proxies that use each. A stub is
    /// registered by its constructor with one use; <see cref="Infra.Stubs.IRemotingServices.OnProxyDestroyed"/> takes
    /// one use away and disposes the stub at none, except a root stub (a well-known service), which stays.
    /// </summary>
    public interface IStubManager : Infra.Stubs.IRemotingServices
    {
        /// <summary>Registers <paramref name="stub"/> under its id with a usage count of 1 (replacing a stub of the same id).</summary>
        void RegisterStub(StubBase stub, bool isRoot);

        /// <summary>Removes <paramref name="stub"/> from the registry, if it is the one registered under its id.</summary>
        void UnregisterStub(StubBase stub);

        /// <summary>Counts one more remote proxy of stub <paramref name="stubId"/>.</summary>
        void IncrementStubUsageCount(string stubId);

        /// <summary>The usage count of stub <paramref name="stubId"/>; 0 when no such stub is registered.</summary>
        int GetStubUsageCount(string stubId);
    }
}
