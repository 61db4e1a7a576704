/*
 * Receives OnServiceStatusChanged requests from the bus as raw bytes and forwards them to a local
 * IRawRealtimeServiceCallback. The constructor registers the handler, and the handler turns the
 * bytes into a request DTO and calls the implementation with those arguments. A static map shared
 * by all instances links each implementation to a stub id. GetStubIdForImplementation either
 * creates a stub and records its id, or bumps the usage count of the existing id. Dispose removes
 * the map entry and disposes the implementation only when this stub owns it.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using ProtoBuf;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.Infra.Stubs;
using CyvaVio.Eikon.Ipc.ManagedInfra;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using Common.Logging;

namespace CyvaVio.Eikon.Ipc.Stubs
{
	/// <summary>
	/// The class that implements the Runtime stub full behavior.
	/// <para>Responsible of receiving <see cref="IEikonBus"/> messages and 
	/// passing it to the real <see cref="IRawRealtimeServiceCallback"/> instance given in input.</para>
	/// </summary>
	public class RawRealtimeServiceCallbackStubImpl : StubBase
	{
		private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The Stub IRawRealtimeServiceCallback implementation.
		/// </summary>
		private IRawRealtimeServiceCallback implementation;

		/// <summary>
		/// When true, Dispose also disposes the implementation if it implements IDisposable.
		/// </summary>
		private readonly bool isImplementationOwner;

		/// <summary>
		/// Keyed by the implementation object using its own Equals and GetHashCode, so one
		/// implementation maps to at most one stub id at a time.
		/// </summary>
		internal static readonly ConcurrentDictionary<IRawRealtimeServiceCallback, string> ImplementationToStubIdMap = new ConcurrentDictionary<IRawRealtimeServiceCallback, string>();

		public RawRealtimeServiceCallbackStubImpl(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, IRawRealtimeServiceCallback implementation, bool isImplementationOwner)
			: base(bus, remoteCoreProxy, stubServices, stubId, "IRawRealtimeServiceCallback", false)
		{
			this.implementation = implementation;
			this.isImplementationOwner = isImplementationOwner;
			// Binds the remote method name to the handler that receives its serialized request.
			AddMethod("OnServiceStatusChanged", ProxyStubOptions.AccessorMethodCallback, this.OnOnServiceStatusChangedRequestReceived);
		}

		/// <summary>
		/// Defaults to not owning the implementation, so disposing the stub leaves it untouched.
		/// </summary>
		public RawRealtimeServiceCallbackStubImpl(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, IRawRealtimeServiceCallback implementation)
			: this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
		{ }

		private void OnOnServiceStatusChangedRequestReceived(byte[] request)
		{
			ThrowIfDisposed();

			try
			{
				var deserializedRequest = GetDtoFromBytes<IRawRealtimeServiceCallback_OnServiceStatusChanged_Request>(request);

				var response = new BaseDTO();
				response.CallId = deserializedRequest.CallId;
				// The state arrives as a number and is cast through Int32 to ServiceState, so both
				// sides must agree on the enum's numeric values.
				implementation.OnServiceStatusChanged(deserializedRequest.name, deserializedRequest.realServiceName, deserializedRequest.description, deserializedRequest.isLocalContribService, deserializedRequest.isRealService, (ServiceState)(Int32)deserializedRequest.state);
			}
			catch (Exception exception)
			{
				// Exceptions from deserialization or from the callback are logged here and do not
				// leave this handler.
				Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing OnServiceStatusChanged request."), exception);
			}
		}

		internal static string GetStubIdForImplementation(IRawRealtimeServiceCallback implementation, IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, IStubManager stubServices)
		{ 
			string stubId;
			var hasImplementation = ImplementationToStubIdMap.TryGetValue(implementation, out stubId);
			if (!hasImplementation)
			{
				stubId = GenerateUniqueStubId("IRawRealtimeServiceCallback");
				new RawRealtimeServiceCallbackStubImpl(bus, remoteCoreProxy, (CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices)stubServices, stubId, implementation);
				// TryAdd returns false if another call registered this implementation after the
				// lookup above; that case is only logged, and this call's new id is still
				// returned.
				var added = ImplementationToStubIdMap.TryAdd(implementation, stubId);
				if (!added)
				{
					Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
				}
			}
			else
			{
				// A second request for the same implementation reuses its stub and counts one more
				// user.
				stubServices.IncrementStubUsageCount(stubId);
			}
			return stubId;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				string removedStubId;
				// Removing the entry means a later GetStubIdForImplementation for this
				// implementation creates a fresh stub.
				ImplementationToStubIdMap.TryRemove(implementation, out removedStubId);
				if (isImplementationOwner)
				{
					var disposableBusinessImplementation = implementation as IDisposable;
					if (disposableBusinessImplementation != null)
						disposableBusinessImplementation.Dispose();
				}
				implementation = null;
			}

			base.Dispose(disposing);
		}
	}
}
