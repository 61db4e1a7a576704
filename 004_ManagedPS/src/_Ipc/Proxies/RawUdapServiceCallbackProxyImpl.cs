/*
 * Sends IRawUdapServiceCallback calls over an IEikonBus as request DTOs, each tagged with a fresh
 * call id. OnUdapStateChanged and OnDataServiceStateChanged are one-way: they build a request,
 * post it and log any posting error instead of throwing. IsAlive is request/response: it stores a
 * TaskCompletionSource in pendingIsAlive under its call id, posts the request, and
 * OnIsAliveResponseReceived (registered in the constructor) completes that source when a reply
 * with the same id arrives. The returned task goes through TimeoutAfter, and a fault or
 * cancellation there is rethrown as CommunicationException. Equality and hashing rest only on
 * StubId.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Globalization;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.Infra.Stubs;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace CyvaVio.Eikon.Ipc
{
	/// <summary>Provides means to communicate with a remote object.</summary>
	public class RawUdapServiceCallbackProxyImpl : ProxyBase, IRawUdapServiceCallback
	{
		#region Private members

		private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
		private readonly TimeSpan globalTimeout;
		/// <summary>
		/// Entries are added by IsAlive before posting and removed by whichever comes first: the
		/// response handler, the catch block after a posting error, or the continuation when the
		/// awaited task faults.
		/// </summary>
		private ConcurrentDictionary<UInt32, TaskCompletionSource<bool>> pendingIsAlive = new ConcurrentDictionary<UInt32, TaskCompletionSource<bool>>();

		#endregion

		#region Constructors

		/// <summary>
		/// globalReceiveTimeout becomes the timeout for the parameterless IsAlive overload.
		/// </summary>
		public RawUdapServiceCallbackProxyImpl(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId, TimeSpan globalReceiveTimeout)
			: base(bus, proxyServices, stubServices, stubId, "IRawUdapServiceCallback")
		{
			this.globalTimeout = globalReceiveTimeout;

			#region Adding services
			// The IndexOf_ constants below number these methods 0, 1 and 2 in the same order as
			// these registrations, so keep the two lists in step when adding or reordering
			// methods.
			base.AddMethod("OnUdapStateChanged", ProxyStubOptions.NONE);
			base.AddMethod("OnDataServiceStateChanged", ProxyStubOptions.NONE);
			// Only IsAlive gets a response handler; the two notifications are posted without
			// waiting for any reply.
			base.AddMethod("IsAlive", ProxyStubOptions.NONE, this.OnIsAliveResponseReceived);
			#endregion
		}

		/// <summary>
		/// Uses a 30-second default for the IsAlive timeout.
		/// </summary>
		public RawUdapServiceCallbackProxyImpl(Udap.Ipc.Managed.Common.BusAdapter.IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId)
			: this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30))
		{ }
		#endregion
		#region Functions

		static readonly int IndexOf_OnUdapStateChanged = 0;
		static readonly int IndexOf_OnDataServiceStateChanged = 1;
		static readonly int IndexOf_IsAlive = 2;
		/// <summary>
		/// Builds the proxy through the four-argument constructor, so its IsAlive timeout is the
		/// 30-second default.
		/// </summary>
		public static global::CyvaVio.Eikon.Ipc.IRawUdapServiceCallback GetProxyForStubID(string stubID, global::CyvaVio.Udap.Ipc.Managed.Common.BusAdapter.IEikonBus bus, global::CyvaVio.Eikon.Ipc.Infra.IRemotingServices proxyServices, global::CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices)
		{
			global::CyvaVio.Eikon.Ipc.IRawUdapServiceCallback proxy = new global::CyvaVio.Eikon.Ipc.RawUdapServiceCallbackProxyImpl(bus, proxyServices, stubServices, stubID);
			return proxy;
		}

		/// <summary>A caller to notify of state changes.</summary>
		/// <param name="state"> The new UDAP service state.</param>
		/// <exception cref="System.Exception">In case of error.</exception>
		[SuppressMessage("Microsoft.StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "Tabs are inserted by T4 generator")]
		public void OnUdapStateChanged(UdapServiceState state)
		{

			UInt32 callId = base.CreateNewCallId();
			try
			{
				IRawUdapServiceCallback_OnUdapStateChanged_Request request 
					= new IRawUdapServiceCallback_OnUdapStateChanged_Request();
				// The cast through int maps members by numeric value, not by name: a state whose
				// value is 2 becomes the DTO member whose value is 2, so both enums must keep
				// matching numbers.
				request.state = ((global::CyvaVio.Eikon.Ipc.UdapServiceStateDTO)(int)state);
				request.CallId = callId;
				base.PostDto(IndexOf_OnUdapStateChanged, request);
			}
			catch (Exception ex)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
			}

		}

		/// <summary>A caller to notify of data services state changes.</summary>
		/// <param name="serviceState"> The service state.</param>
		/// <exception cref="System.Exception">In case of error.</exception>
		[SuppressMessage("Microsoft.StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "Tabs are inserted by T4 generator")]
		public void OnDataServiceStateChanged(ServiceStateResult serviceState)
		{

			UInt32 callId = base.CreateNewCallId();
			try
			{
				IRawUdapServiceCallback_OnDataServiceStateChanged_Request request 
					= new IRawUdapServiceCallback_OnDataServiceStateChanged_Request();
				// A null serviceState is sent as a null field rather than being converted.
				request.serviceState = serviceState == null ? null : ServiceStateResultDTO.CreateDTOObjectFromAPIObject(serviceState);
				request.CallId = callId;
				base.PostDto(IndexOf_OnDataServiceStateChanged, request);
			}
			catch (Exception ex)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
			}

		}

		/// <summary>Checks whether the service is alive.</summary>
		/// <returns>A task you can wait on for the result to arrive.</returns>
		/// <exception cref="System.Exception">In case of error.</exception>
		[SuppressMessage("Microsoft.StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "Tabs are inserted by T4 generator")]
		public Task<bool> IsAlive()
		{
			return IsAlive(globalTimeout);
		}

		/// <summary>Checks whether the service is alive.</summary>
		/// <returns>A task you can wait on for the result to arrive.</returns>
		/// <exception cref="System.Exception">In case of error.</exception>
		[SuppressMessage("Microsoft.StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "Tabs are inserted by T4 generator")]
		public Task<bool> IsAlive(TimeSpan timeout)
		{
			// The call id is taken before the try so the catch block and the continuation can use
			// the same key.
			UInt32 callId = base.CreateNewCallId();
			var completionSource = new System.Threading.Tasks.TaskCompletionSource<bool>();
			
			try
			{
				IRawUdapServiceCallback_IsAlive_Request request 
					= new IRawUdapServiceCallback_IsAlive_Request();
				request.CallId = callId;
				// The source is registered before posting so that a reply arriving at once already
				// finds its entry; if TryAdd returns false the request is not posted.
				if (pendingIsAlive.TryAdd(callId, completionSource))
				{
					base.PostDto(IndexOf_IsAlive, request);
				}
			}
			catch (Exception ex)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);

				TaskCompletionSource<bool> taskComplectionSource;
				// Removing the entry and faulting the source makes the returned task fail right
				// away with the posting error instead of waiting for the timeout.
				if (pendingIsAlive.TryRemove(callId, out taskComplectionSource))
				{
					if (!completionSource.TrySetException(ex))
					{
						Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
					}
				}
			}
			// The continuation maps outcomes: a faulted task removes the pending entry, so a late
			// reply is dropped, and is rethrown as CommunicationException wrapping the original
			// exception; a canceled task becomes a CommunicationException with no inner exception;
			// otherwise the reply's bool is returned.
			return completionSource.Task
				.TimeoutAfter(timeout, TaskScheduler.Current)
				.ContinueWith(t => 
				{
					if (t.IsFaulted)
					{
						TaskCompletionSource<bool> taskComplectionSource;
						if (!pendingIsAlive.TryRemove(callId, out taskComplectionSource))
						{
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawUdapServiceCallbackProxyImpl.IsAlive() method invocation but the associated TaskCompletionSource was not found."));
						}

						throw new CommunicationException("An error occured on communication layer during RawUdapServiceCallbackProxyImpl.IsAlive() method invocation. Please see inner exception for details.", t.Exception);
					}
					if (t.IsCanceled)
					{
						throw new CommunicationException("Method RawUdapServiceCallbackProxyImpl.IsAlive() invocation has been canceled and did not run to completion.");
					}
					return t.Result;
				});
		}

		#endregion
		#region Services response handlers
		private void OnIsAliveResponseReceived (byte[] response)
		{
			// The reply carries the call id of its request, which is how it is matched to the
			// waiting caller.
			IRawUdapServiceCallback_IsAlive_Response dto = base.GetDtoFromBytes<IRawUdapServiceCallback_IsAlive_Response>(response);
			TaskCompletionSource<bool> tcs;
			// A reply whose id is no longer pending, for example after a fault already removed it,
			// is silently ignored.
			if (this.pendingIsAlive.TryRemove(dto.CallId, out tcs))
			{
				if (!tcs.TrySetResult(dto.Result))
				{
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in IsAliveResponseReceived"));
				}
			}
		}
		#endregion
		#region ProxyBase Overrides
		/// <summary>Determines if the stub has the same ActivationID/ Group name.</summary>
		/// <param name="obj">The object to compare with.</param>
		/// <returns>Is a equal comparision.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			var rhs = obj as RawUdapServiceCallbackProxyImpl;
			if (rhs == null)
				return false;

			// Two proxies with the same StubId are equal even if they use different buses,
			// services or timeouts.
			return this.StubId == rhs.StubId;
		}

		/// <summary>Gets the hash code.</summary>
		/// <returns>Returns a hashed code.</returns>
		public override int GetHashCode()
		{
			// Hashes StubId alone, matching Equals, so equal proxies land in the same bucket of
			// hashed collections.
			return this.StubId.GetHashCode();
		}
		#endregion
	}
}
