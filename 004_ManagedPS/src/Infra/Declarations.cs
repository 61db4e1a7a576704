// TEMPORARY: until 003's EikonBusDotNet compiles (branch bus), EikonBus is declared here without bus; the real one is
// src/Infra/BusAdapter/EikonBus.cs (left out of the build until then).
using System;
namespace CyvaVio.Udap.Ipc.Managed.Common.BusAdapter {
  public class EikonBus : IEikonBus { public const string UdapBusName = "UDAP"; public EikonBus(bool excludeServer, string busName) { throw new NotSupportedException(); }
    public bool IsServerRunning() { return false; } public void Publish(string channelName, byte[] message) { } public IDisposable Subscribe(string channelName, Action<byte[]> onMessage) { return null; } public void Dispose() { } }
}
