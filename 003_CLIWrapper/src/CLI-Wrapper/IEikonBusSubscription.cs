using System;

namespace CyvaVio.Udap.BusTools;

/// <summary>A listener subscribed to a channel; disposing it stops the delivery.</summary>
public interface IEikonBusSubscription : IDisposable
{
}
