using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using Common.Logging;
using CyvaVio.Udap.BusTools;

namespace CyvaVio.Udap.Ipc.Managed.Common.BusAdapter
{
    /// <summary>
    /// One channel listener of <see cref="EikonBus"/>. The bus reader thread only queues each message; a thread-pool
    /// work item drains the queue, in order, one message at a time, and catches what the handler throws.
    /// </summary>
    internal class EikonBusSubscription : IEikonBusListener, IDisposable
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        private readonly ConcurrentQueue<byte[]> queue = new ConcurrentQueue<byte[]>();
        private readonly string channelName;
        private readonly Action<byte[]> onMessage;
        private readonly Action<EikonBusSubscription> onDisposed;
        private IEikonBusSubscription busSubscription;
        private int draining;
        private volatile bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance that delivers the messages of <paramref name="channelName"/> to
        /// <paramref name="onMessage"/>, and calls <paramref name="onDisposed"/> when disposed.
        /// </summary>
        internal EikonBusSubscription(string channelName, Action<byte[]> onMessage, Action<EikonBusSubscription> onDisposed)
        {
            this.channelName = channelName;
            this.onMessage = onMessage;
            this.onDisposed = onDisposed;
        }

        #endregion

        #region Methods

        /// <summary>Subscribes to the channel on <paramref name="bus"/>.</summary>
        internal void Start(EikonBusDotNet bus)
        {
            busSubscription = bus.Subscribe(channelName, this, null, true);
        }

        /// <inheritdoc />
        public void OnMessage(string channel, byte[] message, object userContext)
        {
            if (disposed)
                return;
            queue.Enqueue(message);
            if (Interlocked.CompareExchange(ref draining, 1, 0) == 0)
                ThreadPool.UnsafeQueueUserWorkItem(Drain, null);
        }

        /// <summary>Stops the delivery; messages still queued are dropped.</summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            var subscription = Interlocked.Exchange(ref busSubscription, null);
            if (subscription != null)
                subscription.Dispose();
            onDisposed(this);
        }

        private void Drain(object state)
        {
            while (true)
            {
                byte[] message;
                while (!disposed && queue.TryDequeue(out message))
                {
                    try
                    {
                        onMessage(message);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(CultureInfo.InvariantCulture, m => m("A message of channel {0} was not handled.", channelName), ex);
                    }
                }
                Volatile.Write(ref draining, 0);
                if (disposed || queue.IsEmpty || Interlocked.CompareExchange(ref draining, 1, 0) != 0)
                    return;
            }
        }

        #endregion
    }
}
