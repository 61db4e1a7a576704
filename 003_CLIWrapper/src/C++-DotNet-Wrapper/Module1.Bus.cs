// The calls on the native bus objects (publish, subscribe, unsubscribe, release). In the original they were C++
// virtual methods of eikonbus' interfaces, called by the C++/CLI wrapper; from C# they are flat exports of the
// native library (stubs/eikonbus). Names are UTF-16, a null bus name is the default bus.
using System;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>Called on a bus thread with each message of a subscription.</summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal unsafe delegate void eikonBusMessageCallback(char* channel, byte* data, int length, void* context);

	/// <summary>Publishes a message on a channel; 0 on success, -1 when no bus server is reachable.</summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern int eikonBusPublish(eikonbus.IPublisherEx* publisher, char* busName, char* channel, byte* data, int length);

	/// <summary>Subscribes a callback to a channel; returns the subscription id, 0 when no bus server is reachable.</summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern IntPtr eikonBusSubscribe(eikonbus.ISubscriberEx* subscriber, char* busName, char* channel, eikonBusMessageCallback callback, void* context);

	/// <summary>Ends a subscription; afterwards no callback of it starts.</summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void eikonBusUnsubscribe(eikonbus.ISubscriberEx* subscriber, IntPtr subscriptionId);

	/// <summary>Releases a server, publisher or subscriber handle.</summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("eikonbus", CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void eikonBusRelease(void* handle);
}
