// Namespaces that the generated proxies and stubs import but from which they use no type. Each is declared
// here once, empty, so that their using lines stay as written.
namespace CyvaVio.ContentLayerEx.Udap.Ipc.Managed.ProxyStub { }
namespace CyvaVio.Eikon.Ipc.Base { }
namespace CyvaVio.Eikon.Ipc.Callbacks { }
namespace CyvaVio.Eikon.Ipc.Events { }
namespace CyvaVio.Eikon.Ipc.Generated { }
namespace CyvaVio.Eikon.Ipc.Infra.API { }
namespace CyvaVio.Eikon.Ipc.Infra.Callbacks { }
namespace CyvaVio.Eikon.Ipc.Infra.Common { }
namespace CyvaVio.Eikon.Ipc.Infra.Controller { }
namespace CyvaVio.Eikon.Ipc.Infra.Events { }
namespace CyvaVio.Eikon.Ipc.Infra.Proxies { }
namespace CyvaVio.Eikon.Ipc.Infra.Proxy { }
namespace CyvaVio.Eikon.Ipc.Infra.Serializers { }
namespace CyvaVio.Eikon.Ipc.Managed.Proxy { }
namespace CyvaVio.Eikon.Ipc.ManagedDTO { }
namespace CyvaVio.Eikon.Ipc.ManagedProtoBufSerialization { }
namespace CyvaVio.Eikon.Ipc.Measures { }
namespace CyvaVio.Eikon.Ipc.Proxies { }
namespace CyvaVio.Eikon.Ipc.DTOs { }
namespace CyvaVio.UDAP.Ipc.DTO { }
namespace CyvaVio.UDAP.Ipc.Platform.Serializer { }
namespace CyvaVio.Udap.Ipc.Managed.Common.Converters { }
namespace CyvaVio.Udap.Ipc.Managed.Common.DTO { }
namespace CyvaVio.Udap.Ipc.Managed.Infrastructure { }
namespace CyvaVio.Udap.Ipc.Managed.Shared { }
