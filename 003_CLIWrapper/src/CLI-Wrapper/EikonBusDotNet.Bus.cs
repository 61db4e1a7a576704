using System;
using System.Runtime.InteropServices;

namespace CyvaVio.Udap.BusTools;

/// <summary>Joins a named bus (hosting its server unless told not to), publishes and subscribes on it.</summary>
public partial class EikonBusDotNet
{
	private bool m_libraryInitialized;

	/// <summary>
	/// Joins the bus <paramref name="busName"/> (null: the default bus) and, unless <paramref name="excludeServer"/>
	/// is set, hosts its server when no process does yet.
	/// </summary>
	public unsafe void InitializeEikonBus([MarshalAs(UnmanagedType.U1)] bool excludeServer, string busName)
	{
		ThrowIfDisposed();
		_busName = busName;
		fixed (char* name = busName)
		{
			Module1.eikonBusInitLibrary(name);
			m_libraryInitialized = true;
			if (!excludeServer && m_server == null && !Module1.eikonBusIsServerRunningEx(name))
			{
				m_server = Module1.eikonBusCreateServerEx(name);
			}
		}
	}

	/// <summary>Tells whether a process (this one or another) hosts the server of this bus.</summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsServerRunning()
	{
		ThrowIfDisposed();
		fixed (char* name = _busName)
		{
			return Module1.eikonBusIsServerRunningEx(name);
		}
	}

	private unsafe void TerminateEikonBus()
	{
		if (m_subscriber != null)
		{
			Module1.eikonBusRelease(m_subscriber);
			m_subscriber = null;
		}
		if (m_server != null)
		{
			Module1.eikonBusRelease(m_server);
			m_server = null;
		}
		if (m_libraryInitialized)
		{
			m_libraryInitialized = false;
			Module1.eikonBusTerminateLibrary();
		}
	}
}
