// STAND-IN for WindowsBase's System.Windows.Threading.DispatcherTimer: a periodic timer whose Tick runs on its
// Dispatcher's thread, at the timer's priority.
using System.Threading;

namespace System.Windows.Threading
{
    /// <summary>
    /// A timer that raises <see cref="Tick"/> on the thread of its <see cref="Dispatcher"/>.
    /// </summary>
    public class DispatcherTimer
    {
        private readonly object syncRoot = new object();
        private readonly DispatcherPriority priority;
        private Timer timer;
        private bool tickQueued;

        /// <summary>
        /// Initializes and starts a timer that calls <paramref name="callback"/> every <paramref name="interval"/>
        /// on the thread of <paramref name="dispatcher"/>.
        /// </summary>
        public DispatcherTimer(TimeSpan interval, DispatcherPriority priority, EventHandler callback, Dispatcher dispatcher)
        {
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));
            Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            Interval = interval;
            this.priority = priority;
            Tick += callback;
            Start();
        }

        /// <summary>Occurs when the interval has elapsed, on the dispatcher thread.</summary>
        public event EventHandler Tick;

        /// <summary>Gets the dispatcher the timer ticks on.</summary>
        public Dispatcher Dispatcher { get; }

        /// <summary>Gets the time between ticks.</summary>
        public TimeSpan Interval { get; }

        /// <summary>Starts the timer; the first tick comes one interval later.</summary>
        public void Start()
        {
            lock (syncRoot)
            {
                if (timer == null)
                    timer = new Timer(_ => OnElapsed(), null, Interval, Interval);
            }
        }

        /// <summary>Stops the timer.</summary>
        public void Stop()
        {
            lock (syncRoot)
            {
                timer?.Dispose();
                timer = null;
            }
        }

        private void OnElapsed()
        {
            lock (syncRoot)
            {
                // One tick at a time: an elapsed interval while the previous tick still waits in the queue is dropped.
                if (timer == null || tickQueued)
                    return;
                tickQueued = Dispatcher.Enqueue(priority, RaiseTick);
            }
        }

        private void RaiseTick()
        {
            lock (syncRoot)
            {
                tickQueued = false;
                if (timer == null)
                    return;
            }

            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
