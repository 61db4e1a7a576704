using System;

namespace CyvaVio.Udap.BusTools;

/// <summary>Publishes messages on channels of the bus it was created on.</summary>
public interface IEikonBusPublisher : IDisposable
{
	/// <summary>Sends <paramref name="message"/> to every current subscriber of <paramref name="channelName"/>. Thread-safe.</summary>
	void Publish(string channelName, byte[] message);

	/// <summary>Releases the publisher; it publishes nothing afterwards.</summary>
	void Terminate();
}
