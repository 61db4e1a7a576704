// STAND-IN for WindowsBase's System.Windows.Threading.DispatcherSynchronizationContext: posts work to a Dispatcher.
using System.Threading;

namespace System.Windows.Threading
{
    /// <summary>
    /// A synchronization context that runs posted work on the thread of a <see cref="Dispatcher"/>.
    /// </summary>
    public sealed class DispatcherSynchronizationContext : SynchronizationContext
    {
        private readonly Dispatcher dispatcher;

        /// <summary>
        /// Initializes a new context on the dispatcher of the current thread.
        /// </summary>
        public DispatcherSynchronizationContext()
            : this(Dispatcher.CurrentDispatcher)
        {
        }

        /// <summary>
        /// Initializes a new context on <paramref name="dispatcher"/>.
        /// </summary>
        public DispatcherSynchronizationContext(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        }

        /// <summary>
        /// Queues <paramref name="d"/> on the dispatcher at normal priority.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            dispatcher.Enqueue(DispatcherPriority.Normal, () => d(state));
        }

        /// <summary>
        /// Runs <paramref name="d"/> on the dispatcher thread and waits for it.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            dispatcher.Invoke(() => d(state));
        }

        /// <summary>
        /// Returns a context on the same dispatcher.
        /// </summary>
        public override SynchronizationContext CreateCopy()
        {
            return new DispatcherSynchronizationContext(dispatcher);
        }
    }
}
