/*
 * Forwards the callback methods of a chain subscription across the bus as one-way messages. Each
 * public callback takes a fresh call id, copies its arguments into a request object, stamps the id
 * on it and posts it under the index of that method. No reply is awaited and nothing is returned.
 * The constructor registers the four method names with the base class, and the index constants
 * follow that same order. Proxies count as equal when they point at the same stub id.
 */
namespace CyvaVio.Eikon.Ipc
{
    using System;
    using System.Linq;
	using System.Collections.Concurrent;
	using System.Globalization;
	
    using CyvaVio.Eikon.Ipc.Infra;
    using CyvaVio.Eikon.Ipc.Infra.Stubs;

    using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

	using CyvaVio.ContentLayerEx.Udap.Ipc.Managed.ProxyStub;
		

	public class RawChainSubscriptionCallbackProxyImpl : ProxyBase, IRawChainSubscriptionCallback
	{
		#region Log
		
		private static readonly Common.Logging.ILog Logger = Common.Logging.LogManager.GetCurrentClassLogger();

		#endregion 

		private readonly TimeSpan globalTimeout;

		#region Constructor 
		/// <summary>
		/// The four names are registered in the order 0 to 3 that the IndexOf constants below use,
		/// so adding or reordering a callback means changing both places together.
		/// </summary>
		public RawChainSubscriptionCallbackProxyImpl(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId, TimeSpan globalReceiveTimeout) : base(bus, proxyServices, stubServices, stubId, "IRawChainSubscriptionCallback")
		{
            this.globalTimeout = globalReceiveTimeout;

			AddMethod("OnComplete", ProxyStubOptions.None);

			AddMethod("OnUpdate", ProxyStubOptions.None);

			AddMethod("OnStatus", ProxyStubOptions.None);

			AddMethod("OnError", ProxyStubOptions.None);
		}

		/// <summary>
		/// Callers that give no timeout get 30 seconds.
		/// </summary>
		public RawChainSubscriptionCallbackProxyImpl(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId) : this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30))
		{
		} 
		#endregion
		
		#region Constants 
		
		#region Proxy IDs 
		
		static readonly int IndexOf_OnComplete = 0;
		
		static readonly int IndexOf_OnUpdate = 1;
		
		static readonly int IndexOf_OnStatus = 2;
		
		static readonly int IndexOf_OnError = 3;
		
		#endregion 
		#endregion


		#region Method implement for IRawChainSubscriptionCallback 
		
		public static IRawChainSubscriptionCallback GetProxyForStubID(string stubID, IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices)
		{
			IRawChainSubscriptionCallback proxy = new RawChainSubscriptionCallbackProxyImpl(	bus,
																									proxyServices,				             
																									stubServices,								              
																									stubID);
			return proxy;
		}

		public void OnComplete(int subscriptionId)
		{
			uint callId = CreateNewCallId();
			try
			{
				
									
				var req = new IRawChainSubscriptionCallback_OnComplete_Request { subscriptionId = subscriptionId };
				
				req.CallId = callId;
				
				PostDto(IndexOf_OnComplete, req);
			}
			catch (Exception exc)
			{
				// Any failure while building or posting the request is logged and swallowed, so
				// the code raising the callback never sees an exception from it.
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
			}
		}

		public void OnUpdate(int subscriptionId, RawChainUpdateRecord[] chainUpdateRecords)
		{
			uint callId = CreateNewCallId();
			try
			{
				
									
				var req = new IRawChainSubscriptionCallback_OnUpdate_Request { subscriptionId = subscriptionId };
				
										// A null array is sent as an empty one; otherwise each
										// record is converted to its transfer form in order, so an
										// array of 3 records becomes 3 DTOs.
										req.chainUpdateRecords = (chainUpdateRecords ?? Enumerable.Empty<RawChainUpdateRecord>()).Select(dto => RawChainUpdateRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
							
				req.CallId = callId;
				
				PostDto(IndexOf_OnUpdate, req);
			}
			catch (Exception exc)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
			}
		}

		public void OnStatus(int subscriptionId, int statusCode)
		{
			uint callId = CreateNewCallId();
			try
			{
				
									
				var req = new IRawChainSubscriptionCallback_OnStatus_Request { subscriptionId = subscriptionId, statusCode = statusCode };
				
				req.CallId = callId;
				
				PostDto(IndexOf_OnStatus, req);
			}
			catch (Exception exc)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
			}
		}

		public void OnError(int subscriptionId, ChainError error, string errorText)
		{
			uint callId = CreateNewCallId();
			try
			{
				
									
				// The error value is converted to the transfer type by a direct cast, while the
				// text is passed on as given, null included.
				var req = new IRawChainSubscriptionCallback_OnError_Request { subscriptionId = subscriptionId, error = (ChainErrorDTO)error, errorText = errorText };
				
				req.CallId = callId;
				
				PostDto(IndexOf_OnError, req);
			}
			catch (Exception exc)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
			}
		}
		#endregion
		
		
		#region Utility Method /Runtime method to use

		/// <summary>
		/// Equality rests only on the stub id, so two proxy instances created for the same stub
		/// compare equal. An object of an unrelated type never matches, even when it carries the
		/// same id.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (null == obj)
			{
				return false;
			}			

		   RawChainSubscriptionCallbackProxyImpl proxy = obj as RawChainSubscriptionCallbackProxyImpl;  
		   
		   if (null == proxy)
		   {
				return false;
		   }
		   
		   return base.StubId == proxy.StubId;
		}
		
		/// <summary>
		/// Hashes the same stub id that Equals compares, so equal proxies give equal hash codes.
		/// </summary>
		public override int GetHashCode()
		{
			return base.StubId.GetHashCode();
		}
		#endregion

	}
}
