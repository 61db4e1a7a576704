using System;
using CyvaVio.Desktop.SDK.DataAccess;
using Xunit;
using EikonIpc = CyvaVio.Eikon.Ipc;

namespace Tests.Core
{
    public class TinyIoCContainerTests
    {
        private static TinyIoCContainer Configure(TinyIoCContainer container)
        {
            // The registrations of Bootstrapper.Initialize for the environment, the connection and the UDAP service.
            container.Register<IIocContainer>((a, b) => a.Resolve<TinyIoCContainer>());
            container.Register<CyvaVio.Desktop.SDK.Tools.IEikonEnvironment, CyvaVio.Desktop.SDK.Tools.EikonEnvironment>().AsSingleton();
            container.Register<IConnection, Connection>().AsSingleton();
            container.Register<Lazy<EikonIpc.IRawUdapService>>((a, b) => new Lazy<EikonIpc.IRawUdapService>(() => throw new InvalidOperationException("not resolved")));
            container.Register<Lazy<EikonIpc.Infra.Stubs.RemotingServicesStubImpl>>((a, b) => new Lazy<EikonIpc.Infra.Stubs.RemotingServicesStubImpl>(() => null));
            container.Register<IUdapService, UdapService>().AsSingleton();
            container.Register<IConnection, Connection>("Multi").AsMultiInstance();
            return container;
        }

        [Fact]
        public void ResolvesTheGraphAsBootstrapperRegistersIt()
        {
            var container = Configure(new TinyIoCContainer());

            Assert.Same(container, container.Resolve<IIocContainer>());
            // EikonEnvironment has (string, params string[]) and (): the one whose parameters resolve is used.
            Assert.IsType<CyvaVio.Desktop.SDK.Tools.EikonEnvironment>(container.Resolve<CyvaVio.Desktop.SDK.Tools.IEikonEnvironment>());
            var udap = container.Resolve<IUdapService>();
            Assert.Same(udap, container.Resolve<IUdapService>());
            // A named resolve falls back to the unnamed registration; a multi-instance one builds anew each time.
            Assert.Same(container.Resolve<IConnection>(), container.Resolve<IConnection>("Deferred"));
            Assert.NotSame(container.Resolve<IConnection>("Multi"), container.Resolve<IConnection>("Multi"));
            Assert.Throws<InvalidOperationException>(() => container.Resolve<ISubscriptionWatchdog>());

            // Dispose disposes the singletons, and the container can be configured again (DataServices.Reset).
            var connection = container.Resolve<IConnection>();
            container.Dispose();
            Assert.Throws<ObjectDisposedException>(() => { var unused = connection.Initialize(null); });
            Configure(container);
            Assert.NotSame(udap, container.Resolve<IUdapService>());
        }
    }
}
