/*
 * Subscribes one listener to a channel through the native subscriber and relays each native
 * message to it. The object pins itself with a GCHandle whose pointer is the native context, so
 * the single static callback can find the right subscription. Each message is copied into a
 * managed array, and the listener's exceptions are logged. Disposal unsubscribes once and then
 * frees the handle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Common.Logging;

namespace CyvaVio.Udap.BusTools;

/// <summary>A listener subscribed to a channel through the wrapper's native subscriber.</summary>
internal class EikonBusSubscription : IEikonBusSubscription, IDisposable
{
	private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

	/// <summary>The one callback handed to native code; it lives as long as the process.</summary>
	private unsafe static readonly Module1.eikonBusMessageCallback s_onMessage = OnNativeMessage;

	private unsafe eikonbus.ISubscriberEx* m_subscriber;

	private IntPtr m_subscriptionId;

	private GCHandle m_self;

	internal bool m_isDisposed;

	internal string m_channelName;

	internal IEikonBusListener m_callBack;

	internal object m_userContext;

	internal string m_busName;

	internal unsafe EikonBusSubscription(eikonbus.ISubscriberEx* subscriber, string channelName, IEikonBusListener callBack, object userContext, string busName)
	{
		if (channelName == null)
		{
			throw new ArgumentNullException(nameof(channelName));
		}
		if (callBack == null)
		{
			throw new ArgumentNullException(nameof(callBack));
		}
		m_isDisposed = false;
		m_subscriber = subscriber;
		m_channelName = channelName;
		m_callBack = callBack;
		m_userContext = userContext;
		m_busName = busName;
		// The handle keeps this object reachable while native code holds its pointer; it is freed
		// in CleanUp, or below when subscribing fails.
		m_self = GCHandle.Alloc(this);
		fixed (char* bus = busName, channel = channelName)
		{
			m_subscriptionId = Module1.eikonBusSubscribe(subscriber, bus, channel, s_onMessage, (void*)GCHandle.ToIntPtr(m_self));
		}
		// A zero id means no server was reached, so the handle is freed before throwing.
		if (m_subscriptionId == IntPtr.Zero)
		{
			m_self.Free();
			throw new InvalidOperationException("No eikonbus server is running for bus '" + busName + "'");
		}
	}

	private unsafe static void OnNativeMessage(char* channel, byte* data, int length, void* context)
	{
		// The context is the handle pointer passed to eikonBusSubscribe in the constructor.
		EikonBusSubscription subscription = (EikonBusSubscription)GCHandle.FromIntPtr((IntPtr)context).Target;
		try
		{
			subscription.m_callBack.OnMessage(subscription.m_channelName, new ReadOnlySpan<byte>(data, length).ToArray(), subscription.m_userContext);
		}
		catch (Exception ex)
		{
			// Listener exceptions stop here, so none goes back into the native caller.
			Logger.Error("Listener of channel '" + subscription.m_channelName + "' failed", ex);
		}
	}

	private unsafe void CleanUp()
	{
		// Only the first caller gets past this check; later calls return.
		lock (this)
		{
			if (m_isDisposed)
			{
				return;
			}
			m_isDisposed = true;
		}
		// Unsubscribing before Free means no callback can start and then resolve an already freed
		// handle.
		Module1.eikonBusUnsubscribe(m_subscriber, m_subscriptionId);
		m_subscriber = null;
		m_self.Free();
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		CleanUp();
	}

	/// <summary>Stops the delivery: once it returns, no further message reaches the listener.</summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
