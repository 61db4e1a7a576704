/*
 * Forwards the callbacks of a generic message subscription over the bus as one-way posts. Each
 * method stamps a new call id on a request built from its arguments and posts it under its method
 * index without waiting for a reply. Failures while building or posting are logged instead of
 * thrown. Equality and hashing follow the stub id.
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
		

	public class RawGenericMessageSubscriptionCallbackProxyImpl : ProxyBase, IRawGenericMessageSubscriptionCallback
	{
		#region Log
		
		private static readonly Common.Logging.ILog Logger = Common.Logging.LogManager.GetCurrentClassLogger();

		#endregion 

		private readonly TimeSpan globalTimeout;

		#region Constructor 
		/// <summary>
		/// The five names are registered in the order 0 to 4 that the IndexOf constants use, so
		/// keep the two in step when the set of callbacks changes.
		/// </summary>
		public RawGenericMessageSubscriptionCallbackProxyImpl(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId, TimeSpan globalReceiveTimeout) : base(bus, proxyServices, stubServices, stubId, "IRawGenericMessageSubscriptionCallback")
		{
            this.globalTimeout = globalReceiveTimeout;

			AddMethod("OnImage", ProxyStubOptions.None);

			AddMethod("OnUpdate", ProxyStubOptions.None);

			AddMethod("OnStatus", ProxyStubOptions.None);

			AddMethod("OnGenericMessage", ProxyStubOptions.None);

			AddMethod("OnGenericMessageError", ProxyStubOptions.None);
		}

		/// <summary>
		/// Supplies a 30 second receive timeout when none is given.
		/// </summary>
		public RawGenericMessageSubscriptionCallbackProxyImpl(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId) : this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30))
		{
		} 
		#endregion
		
		#region Constants 
		
		#region Proxy IDs 
		
		static readonly int IndexOf_OnImage = 0;
		
		static readonly int IndexOf_OnUpdate = 1;
		
		static readonly int IndexOf_OnStatus = 2;
		
		static readonly int IndexOf_OnGenericMessage = 3;
		
		static readonly int IndexOf_OnGenericMessageError = 4;
		
		#endregion 
		#endregion


		#region Method implement for IRawGenericMessageSubscriptionCallback 
		
		public static IRawGenericMessageSubscriptionCallback GetProxyForStubID(string stubID, IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices)
		{
			IRawGenericMessageSubscriptionCallback proxy = new RawGenericMessageSubscriptionCallbackProxyImpl(	bus,
																									proxyServices,				             
																									stubServices,								              
																									stubID);
			return proxy;
		}

		public void OnImage(int subscriptionId, RawRealtimeRecord[] records)
		{
			uint callId = CreateNewCallId();
			try
			{
				
									
				var req = new IRawGenericMessageSubscriptionCallback_OnImage_Request { subscriptionId = subscriptionId };
				
										// A null record array is posted as an empty array;
										// otherwise each record is converted to its transfer form
										// in order, so two records give a two-element array.
										req.records = (records ?? Enumerable.Empty<RawRealtimeRecord>()).Select(dto => RawRealtimeRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
							
				req.CallId = callId;
				
				PostDto(IndexOf_OnImage, req);
			}
			catch (Exception exc)
			{
				// Logged and swallowed, so a failed post never reaches the code that raised the
				// callback.
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
			}
		}

		public void OnUpdate(int subscriptionId, RawRealtimeRecord[] records)
		{
			uint callId = CreateNewCallId();
			try
			{
				
									
				var req = new IRawGenericMessageSubscriptionCallback_OnUpdate_Request { subscriptionId = subscriptionId };
				
										// Same null handling as OnImage, so a null update is sent
										// as zero records rather than as a null field.
										req.records = (records ?? Enumerable.Empty<RawRealtimeRecord>()).Select(dto => RawRealtimeRecordDTO.CreateDTOObjectFromAPIObject(dto)).ToArray();
							
				req.CallId = callId;
				
				PostDto(IndexOf_OnUpdate, req);
			}
			catch (Exception exc)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
			}
		}

		public void OnStatus(int subscriptionId, RawRealtimeStatus itemStatus)
		{
			uint callId = CreateNewCallId();
			try
			{
				
									
				// Unlike the record arrays, a null status stays null in the request instead of
				// being replaced by an empty value; a non-null status is converted to its transfer
				// form.
				var req = new IRawGenericMessageSubscriptionCallback_OnStatus_Request { subscriptionId = subscriptionId, itemStatus = itemStatus == null ? (RawRealtimeStatusDTO)null : RawRealtimeStatusDTO.CreateDTOObjectFromAPIObject(itemStatus) };
				
				req.CallId = callId;
				
				PostDto(IndexOf_OnStatus, req);
			}
			catch (Exception exc)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
			}
		}

		public void OnGenericMessage(int subscriptionId, string messageName, string message)
		{
			uint callId = CreateNewCallId();
			try
			{
				
									
				// Both strings are copied as given, null or empty included.
				var req = new IRawGenericMessageSubscriptionCallback_OnGenericMessage_Request { subscriptionId = subscriptionId, messageName = messageName, message = message };
				
				req.CallId = callId;
				
				PostDto(IndexOf_OnGenericMessage, req);
			}
			catch (Exception exc)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
			}
		}

		public void OnGenericMessageError(int subscriptionId, int errorCode, string errorMessage)
		{
			uint callId = CreateNewCallId();
			try
			{
				
									
				var req = new IRawGenericMessageSubscriptionCallback_OnGenericMessageError_Request { subscriptionId = subscriptionId, errorCode = errorCode, errorMessage = errorMessage };
				
				req.CallId = callId;
				
				PostDto(IndexOf_OnGenericMessageError, req);
			}
			catch (Exception exc)
			{
				Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), exc);
			}
		}
		#endregion
		
		
		#region Utility Method /Runtime method to use

		/// <summary>
		/// Equality is by stub id only and needs the other object to be a
		/// RawGenericMessageSubscriptionCallbackProxyImpl or a type derived from it, so proxies of
		/// unrelated types never match even when they carry the same id.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (null == obj)
			{
				return false;
			}			

		   RawGenericMessageSubscriptionCallbackProxyImpl proxy = obj as RawGenericMessageSubscriptionCallbackProxyImpl;  
		   
		   if (null == proxy)
		   {
				return false;
		   }
		   
		   return base.StubId == proxy.StubId;
		}
		
		/// <summary>
		/// Hashes the stub id that Equals compares, so equal proxies share a hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return base.StubId.GetHashCode();
		}
		#endregion

	}
}
