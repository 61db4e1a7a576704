/*
 * Holds a native publisher pointer and bus name handed in by EikonBusDotNet.CreatePublisher.
 * Terminate, Dispose(true) and Dispose(false) all end in CleanUp, so teardown is the same
 * whichever way it is reached.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace CyvaVio.Udap.BusTools;

internal partial class EikonBusPublisher : IEikonBusPublisher, IDisposable
{
	private unsafe eikonbus.IPublisherEx* m_pNativePublisher;

	internal bool m_isDisposed;

	internal string m_busName;

	private void DisposeManaged()
	{
		CleanUp();
	}

	private void DisposeUnmanaged()
	{
		CleanUp();
	}

	/// <summary>
	/// The pointer is stored as given, with no null check, and the publisher starts as not
	/// disposed.
	/// </summary>
	internal unsafe EikonBusPublisher(eikonbus.IPublisherEx* pNativePublisher, string busName)
	{
		m_isDisposed = false;
		m_pNativePublisher = pNativePublisher;
		m_busName = busName;
	}

	public virtual void Terminate()
	{
		CleanUp();
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			CleanUp();
			return;
		}
		CleanUp();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
