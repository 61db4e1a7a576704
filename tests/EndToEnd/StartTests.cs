/*
 * End-to-end tests of bringing DataServices up against the desktop hosted by DesktopFixture. They
 * cover initialising the shared instance, creating services through DataServicesFactory while
 * recording progress, failing when the app code is refused or the desktop is stopped, and removing
 * the client on Dispose. Tests that need a fresh instance call ResetServices first. The test that
 * stops the desktop starts it again in a finally block.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.Exceptions;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;
using Xunit;

namespace Tests.EndToEnd
{
    [Collection("Desktop")]
    public class StartTests
    {
        private readonly DesktopFixture desktop;

        public StartTests(DesktopFixture desktop)
        {
            this.desktop = desktop;
        }

        [Fact]
        public void InstanceInitialisedWithAnAppCodeTurnsUp()
        {
            // Resetting first means StateChanged is attached before Initialize, so the Up event
            // cannot have been raised already on an instance that was up.
            desktop.ResetServices();
            var services = DataServices.Instance;
            var up = new TaskCompletionSource<bool>();
            // IsInitialized is read inside the handler, so the test checks that it was already
            // true when Up was raised.
            services.StateChanged += (s, e) => { if (e.State == DataServicesState.Up) up.TrySetResult(services.IsInitialized); };

            services.Initialize(DesktopFixture.AppCode);

            Assert.True(DesktopFixture.Wait(up.Task));
            Assert.Equal(DataServicesState.Up, services.State);
        }

        [Fact]
        public void CreateAsyncReportsItsProgressAndReturnsInitialisedServices()
        {
            var progress = new ConcurrentQueue<ConnectionState>();
            var services = DesktopFixture.Wait(DataServicesFactory.CreateAsync(DesktopFixture.AppCode, i => progress.Enqueue(i.State)));
            try
            {
                Assert.True(services.IsInitialized);
                Assert.Equal(DataServicesState.Up, services.State);
                // Launching states are dropped before comparing, so only these three states must
                // appear, and in this order.
                Assert.Equal(
                    new[] { ConnectionState.StartingInitialization, ConnectionState.RequestingConnection, ConnectionState.Connected },
                    progress.Where(s => s != ConnectionState.LaunchingEikon));
                Assert.All(
                    new[] { services.Realtime.ServiceInformation, services.TimeSeries.ServiceInformation, services.ReferenceData.ServiceInformation },
                    i => Assert.Equal(ServiceState.Up, i.State));
            }
            finally
            {
                // The created services are disposed whatever the assertions do.
                services.Dispose();
            }
        }

        [Fact]
        public void InitialisationEndsInErrorWhenTheDesktopRefusesTheAppOrIsNotRunning()
        {
            // The stand-in refuses an empty application code.
            var refused = Assert.Throws<AggregateException>(() => DataServicesFactory.CreateAsync(string.Empty).Wait(DesktopFixture.Timeout));
            // Wait wraps the failure in AggregateException; its inner exception is the SDK's
            // DataServicesException.
            Assert.IsType<DataServicesException>(refused.InnerException);

            // The services are reset before the desktop stops, so the client is removed while the
            // desktop can still answer.
            desktop.ResetServices();
            desktop.StopDesktop();
            try
            {
                // The connection gives up after its IsAlive retries (about 10 s).
                var timeout = TimeSpan.FromSeconds(15);
                // Two attempts run at once against the stopped desktop, one on the shared instance
                // through Initialize and one through the factory, and both must end in Error.
                var instance = DataServices.Instance;
                var state = new TaskCompletionSource<DataServicesState>();
                instance.StateChanged += (s, e) => state.TrySetResult(e.State);
                instance.Initialize(DesktopFixture.AppCode);
                var progress = new ConcurrentQueue<ConnectionState>();
                var created = DataServicesFactory.CreateAsync(DesktopFixture.AppCode, i => progress.Enqueue(i.State));

                var failed = Assert.Throws<AggregateException>(() => created.Wait(timeout));
                Assert.IsType<DataServicesException>(failed.InnerException);
                // The last progress report of the failed creation is Error.
                Assert.Equal(ConnectionState.Error, progress.Last());
                Assert.Equal(DataServicesState.Error, DesktopFixture.Wait(state.Task, timeout));
                Assert.False(instance.IsInitialized);
            }
            finally
            {
                // Restarted and then reset, so the following tests of the collection find a
                // running desktop and a fresh instance.
                desktop.StartDesktop();
                desktop.ResetServices();
            }
        }

        [Fact]
        public void DisposeRemovesTheClientOnTheDesktop()
        {
            var services = desktop.UpServices();
            // The cookie is read through the internal interface so the client can be looked up on
            // the hosted desktop.
            var cookie = ((IInternalTimeSeriesService)services.TimeSeries).ClientCookie;
            Assert.True(desktop.Host.UdapService.GetClient(cookie).IsRegistered);

            services.Dispose();

            // Removal reaches the desktop asynchronously, so the test polls for it for up to the
            // fixture Timeout.
            Assert.True(SpinWait.SpinUntil(() => !desktop.Host.UdapService.GetClient(cookie).IsRegistered, DesktopFixture.Timeout));
        }
    }
}
