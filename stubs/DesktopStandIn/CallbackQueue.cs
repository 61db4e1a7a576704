// STAND-IN for the desktop application's callback dispatch: callbacks to a client are fired in order on one worker
// thread, a little after the stub handler that caused them has sent its reply (never from inside a blocking wait).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using Common.Logging;

namespace DesktopStandIn
{
    /// <summary>
    /// One worker thread that runs posted callbacks in the order they were posted.
    /// </summary>
    public sealed class CallbackQueue : IDisposable
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// How long a posted action waits, so that the reply of the call that posted it goes out first (the stub sends
        /// it once the implementation has returned; reply and callbacks travel on different channels).
        /// </summary>
        private static readonly TimeSpan ReplyHeadStart = TimeSpan.FromMilliseconds(25);

        private readonly BlockingCollection<Tuple<TimeSpan, Action>> actions = new BlockingCollection<Tuple<TimeSpan, Action>>();
        private readonly Stopwatch clock = Stopwatch.StartNew();

        #endregion

        #region Constructors

        /// <summary>
        /// Starts the worker thread.
        /// </summary>
        /// <param name="name">The thread name.</param>
        public CallbackQueue(string name)
        {
            var thread = new Thread(Run) { IsBackground = true, Name = name };
            thread.Start();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Queues an action; it runs after the ones queued before it, and not before the reply head start has passed.
        /// Ignored once the queue is disposed.
        /// </summary>
        /// <param name="action">The action.</param>
        public void Post(Action action)
        {
            try
            {
                actions.Add(Tuple.Create(clock.Elapsed + ReplyHeadStart, action));
            }
            catch (InvalidOperationException)
            {
                // disposed: the client is gone
            }
        }

        /// <summary>
        /// Stops the worker once the queued actions have run.
        /// </summary>
        public void Dispose()
        {
            actions.CompleteAdding();
        }

        #endregion

        #region Private methods

        private void Run()
        {
            foreach (var action in actions.GetConsumingEnumerable())
            {
                var wait = action.Item1 - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                    Thread.Sleep(wait);
                try
                {
                    action.Item2();
                }
                catch (Exception e)
                {
                    Logger.Warn("A callback to a client failed.", e);
                }
            }
        }

        #endregion
    }
}
