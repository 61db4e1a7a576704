// The "Desktop" collection of the SDK end-to-end tests. 002 always joins the bus EikonBus.UdapBusName and
// DataServices.Instance is one per process, so every end-to-end test joins this collection (run one at a time):
//
//   [Collection("Desktop")]
//   public class MyTests
//   {
//       private readonly IDataServices services;
//       public MyTests(DesktopFixture desktop) { services = desktop.UpServices(); }   // DataServices.Instance, Up
//       [Fact] public void X() { var tcs = new TaskCompletionSource<T>(); ... callback => tcs.TrySetResult(..) ...;
//                                 var result = DesktopFixture.Wait(tcs.Task); }
//   }
//
// - The desktop stand-in (DesktopHost) runs in this process on EikonBus.UdapBusName: Host (its UdapService knows the
//   clients). StopDesktop()/StartDesktop() take it away and back; a test that stops it starts it again in a finally.
// - SDK callbacks and continuations run by themselves on the context DataAccessTaskScheduler bound to first: the
//   SdkDispatcher thread (Tests.Core; the fixture starts it unless a test touched the scheduler before, then xunit's
//   context). Never block inside a callback; wait on the test thread with DesktopFixture.Wait (bounded by Timeout).
// - A test that disposes or resets DataServices.Instance leaves it so: the next UpServices() starts a new one.
// - Hold on to subscriptions while waiting: the SDK's watchdog unsubscribes the ones nobody references.
// - Don't run `dotnet run --project stubs/DesktopStandIn` (or another test run) at the same time: same bus.
//   On a shared machine isolate a run: unshare -n sh -c 'ip link set lo up; dotnet test Backend.slnx'
using System;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using DesktopStandIn;
using Tests.Core;
using Xunit;

namespace Tests.EndToEnd
{
    /// <summary>The "Desktop" collection: its tests share <see cref="DesktopFixture"/> and run one at a time.</summary>
    [CollectionDefinition("Desktop", DisableParallelization = true)]
    public sealed class DesktopCollection : ICollectionFixture<DesktopFixture>
    {
    }

    /// <summary>
    /// The desktop stand-in hosted in this process on the UDAP bus, and DataServices.Instance initialised against it.
    /// </summary>
    public sealed class DesktopFixture : IDisposable
    {
        /// <summary>The application code the tests register with.</summary>
        public const string AppCode = "E2E_TESTS";

        /// <summary>The longest a test waits for the SDK.</summary>
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        // Joined first, it hosts the bus server for the whole collection, so that stopping the host leaves the bus up.
        private readonly EikonBus bus = new EikonBus(false, EikonBus.UdapBusName);

        public DesktopFixture()
        {
            // Started before anything touches DataAccessTaskScheduler, so the scheduler binds to
            // the dispatcher thread and not to xunit's context.
            SdkDispatcher.EnsureStarted();
            StartDesktop();
        }

        /// <summary>The desktop stand-in, or null while stopped.</summary>
        public DesktopHost Host { get; private set; }

        /// <summary>
        /// DataServices.Instance, initialised with <see cref="AppCode"/> and Up; a new one when the current one is not.
        /// </summary>
        public IDataServices UpServices()
        {
            var services = DataServices.Instance;
            // Reused only while initialised and Up. A disposed, reset or failed instance is
            // replaced by a fresh one.
            if (services.IsInitialized && services.State == DataServicesState.Up)
                return services;

            // The old instance is disposed and reset first, so Instance below is a new one.
            ResetServices();
            services = DataServices.Instance;
            var up = new TaskCompletionSource<DataServicesState>();
            // Attached before Initialize so a change raised during Initialize is not missed.
            // TrySetResult keeps the first state reported, and any state other than Up fails the
            // assert.
            services.StateChanged += (s, e) => up.TrySetResult(e.State);
            services.Initialize(AppCode);
            Assert.Equal(DataServicesState.Up, Wait(up.Task));
            return services;
        }

        /// <summary>Disposes DataServices.Instance (removing its client) and resets it: the next Instance is new.</summary>
        public void ResetServices()
        {
            DataServices.Instance.Dispose();
            // Dispose removes the client first. Reset then makes the next Instance a new object.
            DataServices.Reset();
        }

        /// <summary>Stops the desktop stand-in.</summary>
        public void StopDesktop()
        {
            Host?.Dispose();
            Host = null;
        }

        /// <summary>Starts the desktop stand-in (again).</summary>
        public void StartDesktop()
        {
            // Does nothing while a host is running, so calling it twice is harmless.
            Host = Host ?? new DesktopHost(EikonBus.UdapBusName);
        }

        /// <summary>The result of <paramref name="task"/>; fails the test when it takes longer than <paramref name="timeout"/> (default <see cref="Timeout"/>).</summary>
        public static T Wait<T>(Task<T> task, TimeSpan? timeout = null)
        {
            // A task that faulted makes Wait throw its exception. The assert only covers a task
            // that has not finished in time.
            Assert.True(task.Wait(timeout ?? Timeout), "The SDK did not answer in time.");
            return task.Result;
        }

        public void Dispose()
        {
            // Order: services first while the desktop is still up, then the desktop, and the bus
            // last, since it hosts the server for both.
            ResetServices();
            StopDesktop();
            bus.Dispose();
        }
    }
}
