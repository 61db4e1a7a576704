using System;

namespace CyvaVio.Udap.Ipc.Managed.Common.BusAdapter
{
    /// <summary>
    /// A connection to one message bus, as the proxies and stubs use it: publish a message on a channel, and listen to
    /// a channel.
    /// </summary>
    public interface IEikonBus : IDisposable
    {
        /// <summary>Publishes <paramref name="message"/> to every current listener of <paramref name="channelName"/> on the bus.</summary>
        void Publish(string channelName, byte[] message);

        /// <summary>
        /// Listens to <paramref name="channelName"/>: <paramref name="onMessage"/> gets its messages in order, one at a
        /// time, on a dispatch queue of this subscription alone (never on the bus reader thread), so that a handler may
        /// wait for another message. An exception of the handler is logged and the next message is delivered.
        /// Disposing the result stops the delivery.
        /// </summary>
        IDisposable Subscribe(string channelName, Action<byte[]> onMessage);
    }
}
