// The native handle types of the eikonbus library. In the original they are C++ interfaces of eikonbus,
// used by the wrapper only through pointers; here they are opaque (stubs/eikonbus defines what is behind them).
namespace eikonbus;

/// <summary>A bus server (broker) hosted by this process.</summary>
internal struct IServer { }

/// <summary>A subscriber: the channels this wrapper listens to.</summary>
internal struct ISubscriberEx { }

/// <summary>A publisher of messages on channels.</summary>
internal struct IPublisherEx { }

/// <summary>The older publisher interface.</summary>
internal struct IPublisher { }
