/*
 * Wraps a native bus behind a disposable managed object. Each CreatePublisher call asks the native
 * side for a new publisher. A single native subscriber is made on the first Subscribe call and is
 * shared by every later subscription. Publishers and subscriptions all receive the stored bus
 * name. Disposal runs TerminateEikonBus, guarded by the disposed flag.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace CyvaVio.Udap.BusTools;

public partial class EikonBusDotNet : IDisposable
{
	private bool m_isDisposed;

	private unsafe eikonbus.IServer* m_server;

	private unsafe eikonbus.ISubscriberEx* m_subscriber;

	private string _busName;

	public unsafe EikonBusDotNet()
	{
		m_isDisposed = false;
		m_server = (eikonbus.IServer*)null;
		m_subscriber = (eikonbus.ISubscriberEx*)null;
	}

	private void DisposeManaged()
	{
		// The flag makes repeated managed disposal terminate the bus only once.
		if (!m_isDisposed)
		{
			TerminateEikonBus();
			m_isDisposed = true;
		}
	}

	private void DisposeUnmanaged()
	{
		TerminateEikonBus();
	}

	public void ThrowIfDisposed()
	{
		if (m_isDisposed)
		{
			throw new ObjectDisposedException("IsServerRunning called on disposed object");
		}
	}

	public void InitializeEikonBus()
	{
		// Delegates to the full overload with the server included and a null second argument.
		InitializeEikonBus(excludeServer: false, null);
	}

	public unsafe IEikonBusPublisher CreatePublisher()
	{
		if (m_isDisposed)
		{
			throw new ObjectDisposedException("IsServerRunning called on disposed object");
		}
		eikonbus.IPublisherEx* pointer = Module1.eikonBusCreatePublisherEx();
		return new EikonBusPublisher(pointer, _busName);
	}

	public unsafe IEikonBusSubscription Subscribe(string channelName, IEikonBusListener callBack, object userContext, [MarshalAs(UnmanagedType.U1)] bool freeThreaded)
	{
		if (m_isDisposed)
		{
			throw new ObjectDisposedException("IsServerRunning called on disposed object");
		}
		if (m_subscriber == null)
		{
			// The freeThreaded value of the first call alone picks the subscriber kind; later
			// calls reuse that subscriber whatever flag they pass.
			m_subscriber = (freeThreaded ? Module1.eikonBusCreateFreeThreadedSubscriberEx() : Module1.eikonBusCreateSubscriberEx());
		}
		return new EikonBusSubscription(m_subscriber, channelName, callBack, userContext, _busName);
	}

	public IEikonBusSubscription Subscribe(string channelName, IEikonBusListener callBack, object userContext)
	{
		return Subscribe(channelName, callBack, userContext, freeThreaded: false);
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			DisposeManaged();
			return;
		}
		// When disposing is false, TerminateEikonBus runs without consulting or setting
		// m_isDisposed.
		TerminateEikonBus();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
