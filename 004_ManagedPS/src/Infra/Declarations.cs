// TEMPORARY: declarations only (shared/gaps/004.md Appendix A), so that 004 compiles; the IPC issue replaces
// this file with the real infrastructure, one file per class.
using System; using System.Threading.Tasks;
namespace CyvaVio.Udap.Ipc.Managed.Common.BusAdapter {
  public interface IEikonBus : IDisposable { }
  public class EikonBus : IEikonBus { public const string UdapBusName = "UDAP"; public EikonBus(bool excludeServer, string busName) { } public void Dispose() { } }
}
namespace CyvaVio.Udap.Ipc.Managed.Common {
  public class CommunicationException : Exception {
    public CommunicationException(string message) : base(message) { }
    public CommunicationException(string message, Exception inner) : base(message, inner) { } }
}
namespace CyvaVio.Eikon.Ipc.Infra        { public interface IRemotingServices { void OnProxyDestroyed(string proxyStubID); } }
namespace CyvaVio.Eikon.Ipc.Infra.Stubs  { public interface IRemotingServices { void OnProxyDestroyed(string proxyStubID); } }
namespace CyvaVio.Eikon.Ipc.ManagedInfra {
  public interface IStubManager : CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices { void IncrementStubUsageCount(string stubId); }
}
namespace CyvaVio.Eikon.Ipc {
  using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
  public enum ProxyStubOptions { None, NONE, Default, Postal, Opt0, AccessorMethodCallback, TwoWay, RequiresIPCInitialization, OnewayMethod, ClientStubMethodTimeoutInfinite, SupportsSharedMemory }
  public abstract class ProxyBase : IDisposable {
    protected ProxyBase(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId, string interfaceName) { }
    protected IEikonBus Bus { get; }
    protected Infra.IRemotingServices ProxyRemoteInfraServices { get; }
    protected ManagedInfra.IStubManager StubLocalInfraServices { get; }
    public string StubId { get; }
    protected void AddMethod(string name, ProxyStubOptions options) { }
    protected void AddMethod(string name, ProxyStubOptions options, Action<byte[]> responseHandler) { }
    protected uint CreateNewCallId() { throw new NotImplementedException(); }
    protected void PostDto<T>(int methodIndex, T dto) { }
    protected T GetDtoFromBytes<T>(byte[] bytes) { throw new NotImplementedException(); }
    public void Dispose() { }
  }
  public abstract class StubBase : IDisposable {
    protected StubBase(IEikonBus bus, Infra.IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, string stubId, string interfaceName, bool isRoot) { }
    protected IEikonBus Bus { get; }
    protected Infra.IRemotingServices ProxyRemoteInfraServices { get; }
    protected ManagedInfra.IStubManager StubLocalInfraServices { get; }
    public string StubId { get; }
    protected void AddMethod(string name, ProxyStubOptions options, Action<byte[]> requestHandler) { }
    protected void PostDto<T>(int methodIndex, T dto) { }
    protected T GetDtoFromBytes<T>(byte[] bytes) { throw new NotImplementedException(); }
    protected void ThrowIfDisposed() { }
    protected static string GenerateUniqueStubId(string interfaceName) { throw new NotImplementedException(); }
    protected virtual void Dispose(bool disposing) { }
    public void Dispose() { Dispose(true); }
  }
}
