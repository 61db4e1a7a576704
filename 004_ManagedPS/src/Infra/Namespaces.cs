// Namespaces that the generated proxies and stubs import but from which they use no type. Each is declared
// here once, empty, so that their using lines stay as written (shared/gaps/004.md §2i).
namespace CyvaVio.ContentLayerEx.Udap.Ipc.Managed.ProxyStub { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Base { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Callbacks { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Events { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Generated { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Infra.API { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Infra.Callbacks { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Infra.Common { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Infra.Controller { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Infra.Events { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Infra.Proxies { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Infra.Proxy { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Infra.Serializers { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Managed.Proxy { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.ManagedDTO { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.ManagedProtoBufSerialization { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Measures { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.Proxies { internal static class _Ns { } }
namespace CyvaVio.Eikon.Ipc.DTOs { internal static class _Ns { } }
namespace CyvaVio.UDAP.Ipc.DTO { internal static class _Ns { } }
namespace CyvaVio.UDAP.Ipc.Platform.Serializer { internal static class _Ns { } }
namespace CyvaVio.Udap.Ipc.Managed.Common.Converters { internal static class _Ns { } }
namespace CyvaVio.Udap.Ipc.Managed.Common.DTO { internal static class _Ns { } }
namespace CyvaVio.Udap.Ipc.Managed.Infrastructure { internal static class _Ns { } }
namespace CyvaVio.Udap.Ipc.Managed.Shared { internal static class _Ns { } }
