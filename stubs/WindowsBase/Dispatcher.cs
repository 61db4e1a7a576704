// STAND-IN for WindowsBase's System.Windows.Threading.Dispatcher: a per-thread message loop that runs queued
// operations by priority (FIFO within a priority) on the thread that owns it, until it is shut down.
using System.Collections.Generic;
using System.Threading;

namespace System.Windows.Threading
{
    /// <summary>
    /// Provides services for managing the queue of work items of one thread.
    /// </summary>
    public sealed class Dispatcher
    {
        #region Fields

        [ThreadStatic]
        private static Dispatcher current;

        private readonly object syncRoot = new object();
        private readonly SortedDictionary<DispatcherPriority, Queue<Action>> queues =
            new SortedDictionary<DispatcherPriority, Queue<Action>>(Comparer<DispatcherPriority>.Create((a, b) => b.CompareTo(a)));

        private bool shutdownStarted;
        private bool shutdownFinished;

        #endregion

        #region Constructors

        private Dispatcher()
        {
            Thread = Thread.CurrentThread;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the dispatcher of the current thread, creating one when the thread has none (or its own has shut down).
        /// </summary>
        public static Dispatcher CurrentDispatcher
        {
            get
            {
                if (current == null || current.shutdownFinished)
                    current = new Dispatcher();
                return current;
            }
        }

        /// <summary>
        /// Gets the thread this dispatcher runs on.
        /// </summary>
        public Thread Thread { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the message loop of the current thread's dispatcher until it is shut down.
        /// </summary>
        public static void Run()
        {
            CurrentDispatcher.RunLoop();
        }

        /// <summary>
        /// Runs <paramref name="callback"/> on the dispatcher thread and waits for it; on that thread it runs at once.
        /// </summary>
        public void Invoke(Action callback)
        {
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));
            if (Thread == Thread.CurrentThread)
            {
                callback();
                return;
            }

            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                var queued = Enqueue(DispatcherPriority.Send, () =>
                {
                    try { callback(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                if (!queued)
                    return;
                done.Wait();
            }

            if (error != null)
                throw new System.Reflection.TargetInvocationException(error);
        }

        /// <summary>
        /// Starts the shutdown of the dispatcher: the loop ends once the operation running now has returned.
        /// </summary>
        public void InvokeShutdown()
        {
            lock (syncRoot)
            {
                shutdownStarted = true;
                Monitor.PulseAll(syncRoot);
            }

            if (Thread == Thread.CurrentThread && !running)
                shutdownFinished = true;
        }

        #endregion

        #region Private Methods

        private bool running;

        internal bool Enqueue(DispatcherPriority priority, Action operation)
        {
            lock (syncRoot)
            {
                if (shutdownStarted)
                    return false;
                Queue<Action> queue;
                if (!queues.TryGetValue(priority, out queue))
                    queues.Add(priority, queue = new Queue<Action>());
                queue.Enqueue(operation);
                Monitor.PulseAll(syncRoot);
                return true;
            }
        }

        private void RunLoop()
        {
            if (Thread != Thread.CurrentThread)
                throw new InvalidOperationException("The dispatcher can only run on its own thread.");

            var previousContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(this));
            running = true;
            try
            {
                while (true)
                {
                    Action operation = null;
                    lock (syncRoot)
                    {
                        while (!shutdownStarted && (operation = Dequeue()) == null)
                            Monitor.Wait(syncRoot);
                        if (shutdownStarted)
                        {
                            queues.Clear();
                            break;
                        }
                    }

                    operation();
                }
            }
            finally
            {
                running = false;
                shutdownFinished = true;
                SynchronizationContext.SetSynchronizationContext(previousContext);
            }
        }

        private Action Dequeue()
        {
            foreach (var queue in queues.Values)
            {
                if (queue.Count > 0)
                    return queue.Dequeue();
            }

            return null;
        }

        #endregion
    }
}
