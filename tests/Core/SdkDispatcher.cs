using System.Threading;
using System.Windows.Threading;
using CyvaVio.Desktop.SDK.DataAccess;

namespace Tests.Core
{
    /// <summary>
    /// One pumped dispatcher thread for the whole test run, on which the SDK's DataAccessTaskScheduler is created.
    /// Call <see cref="EnsureStarted"/> before any SDK call whose continuations must run.
    /// </summary>
    public static class SdkDispatcher
    {
        /// <summary>
        /// Tests may call EnsureStarted concurrently; the lock lets only one thread be started.
        /// </summary>
        private static readonly object SyncRoot = new object();
        private static Dispatcher dispatcher;

        public static Dispatcher EnsureStarted()
        {
            lock (SyncRoot)
            {
                if (dispatcher != null)
                    return dispatcher;

                using (var ready = new ManualResetEventSlim())
                {
                    var thread = new Thread(() =>
                    {
                        dispatcher = Dispatcher.CurrentDispatcher;
                        // Touching Instance inside Invoke creates the scheduler on this thread, so
                        // its continuations run on this dispatcher.
                        dispatcher.Invoke(() => { var _ = DataAccessTaskScheduler.Instance; });
                        // Set before Run, which blocks for good pumping the queue. dispatcher is
                        // assigned by the time the caller's Wait returns.
                        ready.Set();
                        Dispatcher.Run();
                    }) { IsBackground = true, Name = "SDK dispatcher (tests)" };
                    thread.Start();
                    ready.Wait();
                }

                return dispatcher;
            }
        }
    }
}
