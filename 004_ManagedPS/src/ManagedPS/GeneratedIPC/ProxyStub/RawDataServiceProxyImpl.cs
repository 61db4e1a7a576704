/*
 * Turns the two service lookups of a raw data service into request and response exchanges over the
 * bus. A call creates a call id, parks a completion source under that id in a dictionary kept for
 * that method, and posts the request. The response handler registered for the method decodes the
 * reply, takes the source out by the reply's call id and completes it with a new proxy for the
 * stub id the reply carries. The caller's task is wrapped with a timeout, and a continuation turns
 * faults and cancellation into communication exceptions.
 */
namespace CyvaVio.Eikon.Ipc
{
    using System;
	using System.Threading.Tasks;
	using System.Collections.Concurrent;
	using System.Globalization;
	
    using CyvaVio.Eikon.Ipc.Infra;
    using CyvaVio.Eikon.Ipc.Infra.Stubs;

    using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
    using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

	using CyvaVio.ContentLayerEx.Udap.Ipc.Managed.ProxyStub;
		

	public class RawDataServiceProxyImpl : ProxyBase, IRawDataService
	{
		#region Log
		
		private static readonly Common.Logging.ILog Logger = Common.Logging.LogManager.GetCurrentClassLogger();

		#endregion 

		private readonly TimeSpan globalTimeout;

		#region Constructor 
		/// <summary>
		/// Each method is registered together with the handler that completes its pending calls, in
		/// the order that the IndexOf constants follow.
		/// </summary>
		public RawDataServiceProxyImpl(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId, TimeSpan globalReceiveTimeout) : base(bus, proxyServices, stubServices, stubId, "IRawDataService")
		{
            this.globalTimeout = globalReceiveTimeout;

			AddMethod("GetRawRealTimeService", ProxyStubOptions.None, OnGetRawRealTimeServiceResponseReceived);

			AddMethod("GetRawChainService", ProxyStubOptions.None, OnGetRawChainServiceResponseReceived);
		}

		/// <summary>
		/// With this constructor the one-argument overloads wait 30 seconds, because they pass on
		/// globalTimeout.
		/// </summary>
		public RawDataServiceProxyImpl(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId) : this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30))
		{
		} 
		#endregion
		
		#region Constants 
		
		#region Proxy IDs 
		
		static readonly int IndexOf_GetRawRealTimeService = 0;
		
		static readonly int IndexOf_GetRawChainService = 1;
		
		#endregion 
		#endregion


		#region Method implement for IRawDataService 
		
		public static IRawDataService GetProxyForStubID(string stubID, IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices)
		{
			IRawDataService proxy = new RawDataServiceProxyImpl(	bus,
																									proxyServices,				             
																									stubServices,								              
																									stubID);
			return proxy;
		}

		#region Response handling for GetRawRealTimeService
		
				/// <summary>
				/// Holds the completion source of each real-time lookup that was posted but not yet
				/// answered or failed, keyed by call id. The catch block, the response handler and
				/// the fault continuation all remove from it, and only the one whose TryRemove
				/// succeeds acts on the entry.
				/// </summary>
				private ConcurrentDictionary<uint, TaskCompletionSource<IRawRealtimeService>> pendingGetRawRealTimeService = new ConcurrentDictionary<uint, TaskCompletionSource<IRawRealtimeService>>();

		#endregion


		#region Async support for GetRawRealTimeService
		 
		public Task<IRawRealtimeService> GetRawRealTimeService(string clientCookie)
		{ 
			return GetRawRealTimeService(clientCookie, this.globalTimeout);
		}
		
		
		
		public Task<IRawRealtimeService> GetRawRealTimeService(string clientCookie, TimeSpan timeout)
		{
			
			var callId = CreateNewCallId();

			var methodResult = new TaskCompletionSource<IRawRealtimeService>();

			try
			{
			
				var req = new IRawDataService_GetRawRealTimeService_Request {clientCookie = clientCookie};
						req.CallId = callId;
				
				// The source is stored before the request is posted so that a reply arriving at
				// once already finds it; the request is posted only when the id was added.
				if (pendingGetRawRealTimeService.TryAdd(callId, methodResult)) {
					PostDto(IndexOf_GetRawRealTimeService, req);
				}
			}
			catch (Exception exc)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
				
				TaskCompletionSource<IRawRealtimeService> dummy;
				// On a failed post the entry is removed and the task is faulted with the
				// exception, so the continuation below reports it as a communication error.
				if (pendingGetRawRealTimeService.TryRemove(callId, out dummy) && !methodResult.TrySetException(exc)) {
					Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
				}
			}
			
			
			// The task is wrapped with the given timeout. Because the continuation throws, the
			// task handed to the caller ends faulted with a CommunicationException whose inner
			// exception is the original fault.
			return TaskHelper.TimeoutAfter(methodResult.Task, timeout, TaskScheduler.Current).ContinueWith(t => {
			
					if (t.IsFaulted) {
		
						//clean up
						TaskCompletionSource<IRawRealtimeService> dummy;
						// When the post itself failed, the catch block has already removed the
						// entry, so this lookup misses and only a warning is logged.
						if (!pendingGetRawRealTimeService.TryRemove(callId, out dummy))
						{
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawDataServiceProxyImpl.GetRawRealTimeService() method invocation but the associated TaskCompletionSource was not found."));
						}
						
						throw new CyvaVio.Udap.Ipc.Managed.Common.CommunicationException("An error occured on communication layer during RawDataServiceProxyImpl.GetRawRealTimeService() method invocation. Please see inner exception for details.", t.Exception);
		
					} 
		
					// A canceled task is reported with its own message and carries no inner
					// exception.
					if (t.IsCanceled) {
						throw new CyvaVio.Udap.Ipc.Managed.Common.CommunicationException("Method RawDataServiceProxyImpl.GetRawRealTimeService() invocation has been canceled and did not run to completion.");
					}

			
					//done
					return t.Result;
				});
		}
		
		#endregion
		
		
		
		/// <summary>
		/// The call id in the decoded reply selects the pending source, which is removed before it
		/// is completed so that each call is answered at most once. A reply whose id is no longer
		/// pending, for example after a fault already cleaned it up, is dropped without a log
		/// entry.
		/// </summary>
		private void OnGetRawRealTimeServiceResponseReceived(byte[] response)
		{
			var res = GetDtoFromBytes<IRawDataService_GetRawRealTimeService_Response>(response);
			
			TaskCompletionSource<IRawRealtimeService> methodResult;
			if (pendingGetRawRealTimeService.TryRemove(res.CallId, out methodResult))
			{
				// The reply's result is a stub id; a new real-time service proxy is built for it
				// on the same bus and services as this proxy. TrySetResult returns false only when
				// the source was already completed, and that case is just logged.
				if (!methodResult.TrySetResult(RawRealtimeServiceProxyImpl.GetProxyForStubID(res.Result, Bus, ProxyRemoteInfraServices, StubLocalInfraServices))) {
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in GetRawRealTimeServiceResponseReceived"));
				} 
			}	
		}

		#region Response handling for GetRawChainService
		
				private ConcurrentDictionary<uint, TaskCompletionSource<IRawChainService>> pendingGetRawChainService = new ConcurrentDictionary<uint, TaskCompletionSource<IRawChainService>>();

		#endregion


		#region Async support for GetRawChainService
		 
		public Task<IRawChainService> GetRawChainService(string clientCookie)
		{ 
			return GetRawChainService(clientCookie, this.globalTimeout);
		}
		
		
		
		/// <summary>
		/// Follows the same steps as GetRawRealTimeService, with its own dictionary of pending
		/// calls and its own method index.
		/// </summary>
		public Task<IRawChainService> GetRawChainService(string clientCookie, TimeSpan timeout)
		{
			
			var callId = CreateNewCallId();

			var methodResult = new TaskCompletionSource<IRawChainService>();

			try
			{
			
				var req = new IRawDataService_GetRawChainService_Request {clientCookie = clientCookie};
						req.CallId = callId;
				
				if (pendingGetRawChainService.TryAdd(callId, methodResult)) {
					PostDto(IndexOf_GetRawChainService, req);
				}
			}
			catch (Exception exc)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
				
				TaskCompletionSource<IRawChainService> dummy;
				if (pendingGetRawChainService.TryRemove(callId, out dummy) && !methodResult.TrySetException(exc)) {
					Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
				}
			}
			
			
			return TaskHelper.TimeoutAfter(methodResult.Task, timeout, TaskScheduler.Current).ContinueWith(t => {
			
					if (t.IsFaulted) {
		
						//clean up
						TaskCompletionSource<IRawChainService> dummy;
						if (!pendingGetRawChainService.TryRemove(callId, out dummy))
						{
							Logger.Warn(CultureInfo.InvariantCulture, m => m("An error occured during RawDataServiceProxyImpl.GetRawChainService() method invocation but the associated TaskCompletionSource was not found."));
						}
						
						throw new CyvaVio.Udap.Ipc.Managed.Common.CommunicationException("An error occured on communication layer during RawDataServiceProxyImpl.GetRawChainService() method invocation. Please see inner exception for details.", t.Exception);
		
					} 
		
					if (t.IsCanceled) {
						throw new CyvaVio.Udap.Ipc.Managed.Common.CommunicationException("Method RawDataServiceProxyImpl.GetRawChainService() invocation has been canceled and did not run to completion.");
					}

			
					//done
					return t.Result;
				});
		}
		
		#endregion
		
		
		
		private void OnGetRawChainServiceResponseReceived(byte[] response)
		{
			var res = GetDtoFromBytes<IRawDataService_GetRawChainService_Response>(response);
			
			TaskCompletionSource<IRawChainService> methodResult;
			if (pendingGetRawChainService.TryRemove(res.CallId, out methodResult))
			{
				// Builds a chain service proxy for the returned stub id, sharing this proxy's bus
				// and services.
				if (!methodResult.TrySetResult(RawChainServiceProxyImpl.GetProxyForStubID(res.Result, Bus, ProxyRemoteInfraServices, StubLocalInfraServices))) {
					Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot set result in GetRawChainServiceResponseReceived"));
				} 
			}	
		}
		#endregion
		
		
		#region Utility Method /Runtime method to use

		/// <summary>
		/// Two proxies are equal when their stub ids match; anything that is not a
		/// RawDataServiceProxyImpl is unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (null == obj)
			{
				return false;
			}			

		   RawDataServiceProxyImpl proxy = obj as RawDataServiceProxyImpl;  
		   
		   if (null == proxy)
		   {
				return false;
		   }
		   
		   return base.StubId == proxy.StubId;
		}
		
		/// <summary>
		/// Hashes the stub id alone, in step with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return base.StubId.GetHashCode();
		}
		#endregion

	}
}
