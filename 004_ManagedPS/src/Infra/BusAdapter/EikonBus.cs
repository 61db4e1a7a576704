using System;
using System.Collections.Generic;
using Common.Logging;
using CyvaVio.Udap.BusTools;

namespace CyvaVio.Udap.Ipc.Managed.Common.BusAdapter
{
    /// <summary>
    /// The <see cref="IEikonBus"/> over 003's <see cref="EikonBusDotNet"/>: one bus connection, one publisher, and one
    /// <see cref="EikonBusSubscription"/> (with its own dispatch queue) per <see cref="Subscribe"/>.
    /// </summary>
    public class EikonBus : IEikonBus
    {
        #region Constants

        /// <summary>The name of the bus the desktop application (UDAP) serves its remote interfaces on.</summary>
        public const string UdapBusName = "UDAP";

        #endregion

        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        private readonly object syncRoot = new object();
        private readonly HashSet<EikonBusSubscription> subscriptions = new HashSet<EikonBusSubscription>();
        private readonly EikonBusDotNet bus;
        private readonly IEikonBusPublisher publisher;
        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Joins the bus <paramref name="busName"/>; unless <paramref name="excludeServer"/> is set, this process hosts
        /// the bus server when none runs yet.
        /// </summary>
        public EikonBus(bool excludeServer, string busName)
        {
            bus = new EikonBusDotNet();
            bus.InitializeEikonBus(excludeServer, busName);
            publisher = bus.CreatePublisher();
            Logger.Debug(m => m("Joined bus {0}.", busName));
        }

        #endregion

        #region IEikonBus

        /// <inheritdoc />
        public void Publish(string channelName, byte[] message)
        {
            Ensure.ArgumentNotNullOrEmpty(channelName, "channelName");
            lock (syncRoot)
            {
                Ensure.ObjectNotDisposed(this, disposed);
                publisher.Publish(channelName, message);
            }
        }

        /// <inheritdoc />
        public IDisposable Subscribe(string channelName, Action<byte[]> onMessage)
        {
            Ensure.ArgumentNotNullOrEmpty(channelName, "channelName");
            Ensure.ArgumentNotNull(onMessage, "onMessage");
            var subscription = new EikonBusSubscription(channelName, onMessage, Forget);
            lock (syncRoot)
            {
                Ensure.ObjectNotDisposed(this, disposed);
                subscription.Start(bus);
                subscriptions.Add(subscription);
            }
            return subscription;
        }

        /// <summary>Stops every subscription and leaves the bus.</summary>
        public void Dispose()
        {
            EikonBusSubscription[] open;
            lock (syncRoot)
            {
                if (disposed)
                    return;
                disposed = true;
                open = new EikonBusSubscription[subscriptions.Count];
                subscriptions.CopyTo(open);
            }
            foreach (var subscription in open)
                subscription.Dispose();
            publisher.Dispose();
            bus.Dispose();
        }

        #endregion

        #region Private Methods

        private void Forget(EikonBusSubscription subscription)
        {
            lock (syncRoot)
                subscriptions.Remove(subscription);
        }

        #endregion
    }
}
