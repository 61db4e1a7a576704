// STAND-IN for the desktop application's callback dispatch: callbacks to a client are fired in order on one worker
// thread, after the stub handler that caused them has returned (never from inside a blocking wait).
using System;
using System.Collections.Concurrent;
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

        private readonly BlockingCollection<Action> actions = new BlockingCollection<Action>();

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
        /// Queues an action; it runs after the ones queued before it. Ignored once the queue is disposed.
        /// </summary>
        /// <param name="action">The action.</param>
        public void Post(Action action)
        {
            try
            {
                actions.Add(action);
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
                try
                {
                    action();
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
