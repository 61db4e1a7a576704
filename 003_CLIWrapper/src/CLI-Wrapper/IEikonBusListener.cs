namespace CyvaVio.Udap.BusTools;

/// <summary>Receives the messages of a subscription.</summary>
public interface IEikonBusListener
{
	/// <summary>Called on a bus thread for each message published on the subscribed channel, in publish order.</summary>
	void OnMessage(string channelName, byte[] message, object userContext);
}
