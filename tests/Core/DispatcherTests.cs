using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Xunit;

namespace Tests.Core
{
    public class DispatcherTests
    {
        [Fact]
        public void PostedWorkAndTimerTicksRunOnTheDispatcherThreadUntilShutdown()
        {
            var seen = new List<string>();
            Thread loopThread = null;
            Dispatcher dispatcher = null;
            var started = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                loopThread = Thread.CurrentThread;
                dispatcher = Dispatcher.CurrentDispatcher;
                started.Set();
                Dispatcher.Run();
                seen.Add("stopped");
            }) { IsBackground = true };
            thread.Start();
            Assert.True(started.Wait(5000));

            var context = new DispatcherSynchronizationContext(dispatcher);
            var posted = new TaskCompletionSource<Thread>();
            context.Post(_ => posted.SetResult(Thread.CurrentThread), null);

            var ticks = new TaskCompletionSource<Thread>();
            var count = 0;
            DispatcherTimer timer = null;
            dispatcher.Invoke(() => timer = new DispatcherTimer(TimeSpan.FromMilliseconds(20), DispatcherPriority.Background,
                (s, e) => { if (++count == 2) ticks.TrySetResult(Thread.CurrentThread); }, Dispatcher.CurrentDispatcher));

            Assert.Same(loopThread, posted.Task.Wait(5000) ? posted.Task.Result : null);
            Assert.Same(loopThread, ticks.Task.Wait(5000) ? ticks.Task.Result : null);
            timer.Stop();

            // Shutdown from inside a callback ends Run(); work posted afterwards is dropped.
            context.Post(_ => Dispatcher.CurrentDispatcher.InvokeShutdown(), null);
            Assert.True(thread.Join(5000));
            context.Post(_ => seen.Add("late"), null);
            Assert.Equal(new[] { "stopped" }, seen);
        }
    }
}
