/*
 * Publishes a byte message on a channel of this publisher's bus through the native publisher
 * handle, and releases that handle once. Both methods lock the instance, so a publish cannot
 * overlap the release, and a publish after release throws.
 */
using System;

namespace CyvaVio.Udap.BusTools;

internal partial class EikonBusPublisher
{
	/// <summary>Sends <paramref name="message"/> to every current subscriber of <paramref name="channelName"/> on this bus.</summary>
	public unsafe void Publish(string channelName, byte[] message)
	{
		if (channelName == null)
		{
			throw new ArgumentNullException(nameof(channelName));
		}
		// A null message is sent as zero bytes rather than rejected.
		message = message ?? Array.Empty<byte>();
		int result;
		lock (this)
		{
			if (m_isDisposed)
			{
				throw new ObjectDisposedException("Publish called on disposed object");
			}
			fixed (char* bus = m_busName, channel = channelName)
			fixed (byte* data = message)
			{
				result = Module1.eikonBusPublish(m_pNativePublisher, bus, channel, data, message.Length);
			}
		}
		// Any nonzero native result is reported as no running server.
		if (result != 0)
		{
			throw new InvalidOperationException("No eikonbus server is running for bus '" + m_busName + "'");
		}
	}

	private unsafe void CleanUp()
	{
		lock (this)
		{
			// The flag makes repeated CleanUp calls do nothing.
			if (!m_isDisposed)
			{
				m_isDisposed = true;
				Module1.eikonBusRelease(m_pNativePublisher);
				m_pNativePublisher = null;
			}
		}
	}
}
