/*
 * Receives serialized IRawTimeSeriesService calls from the bus and forwards each one to a local
 * implementation. The constructor registers eight named handlers. Each handler deserializes its
 * request DTO, turns DTO arguments into API objects, calls the matching implementation method,
 * wraps the returned TSResult in a response DTO that carries the request's CallId, and posts it by
 * method index. GetStubIdForImplementation uses a static map so that one stub id is shared per
 * implementation. Dispose removes that map entry, and it disposes the implementation only when the
 * stub owns it.
 */
using System;

using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;

using Common.Logging;

using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.Infra.Stubs;
using CyvaVio.Eikon.Ipc.Infra.Proxies;
using CyvaVio.Eikon.Ipc.ManagedInfra;

namespace CyvaVio.Eikon.Ipc.Stubs
{
    public class RawTimeSeriesServiceStubImpl : StubBase
    {
        /// <summary>
        /// Handlers are registered in the order that the IndexOf_ fields repeat: SetClientListener
        /// comes first at index 0 and CancelRequest comes last at index 7. isImplementationOwner
        /// decides whether Dispose also disposes the implementation.
        /// </summary>
        public RawTimeSeriesServiceStubImpl(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, IRawTimeSeriesService implementation, bool isImplementationOwner)
		: base(bus, remoteCoreProxy, stubServices, stubId, "IRawTimeSeriesService", true)
		{
			this.implementation = implementation;
			this.isImplementationOwner = isImplementationOwner;
			
			AddMethod(@"SetClientListener", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnSetClientListenerRequestReceived);
			
			AddMethod(@"RemoveClient", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnRemoveClientRequestReceived);
			
			AddMethod(@"RequestData", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnRequestDataRequestReceived);
			
			AddMethod(@"RequestViewList", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnRequestViewListRequestReceived);
			
			AddMethod(@"RequestAsset", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnRequestAssetRequestReceived);
			
			AddMethod(@"RequestAssetList", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnRequestAssetListRequestReceived);
			
			AddMethod(@"RequestFeeds", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnRequestFeedsRequestReceived);
			
			AddMethod(@"CancelRequest", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnCancelRequestRequestReceived);
			
		}	

        /// <summary>
        /// This overload never takes ownership. Any stub built through it, including every stub
        /// created by GetStubIdForImplementation, leaves its implementation undisposed.
        /// </summary>
        public RawTimeSeriesServiceStubImpl(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, IRawTimeSeriesService implementation)
        : this( bus,  remoteCoreProxy,  stubServices,  stubId,  implementation,  false)
        {
        }        
		
		
		/// <summary>
		/// Registers a client: the cookie and the callback stub id sent by the client are turned
		/// into arguments for the implementation's SetClientListener.
		/// </summary>
		void OnSetClientListenerRequestReceived(byte[] request)
		{
		    // ThrowIfDisposed sits outside the try, so a call on a disposed stub throws to whoever
		    // invoked this handler instead of being logged here; each handler below follows the
		    // same pattern.
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawTimeSeriesService_SetClientListener_Request aReq = GetDtoFromBytes<IRawTimeSeriesService_SetClientListener_Request>(request);
		        IRawTimeSeriesService_SetClientListener_Response aResp = new IRawTimeSeriesService_SetClientListener_Response();
		        
		        // The response echoes the request's CallId, so the reply carries the identifier of
		        // the call it answers.
		        aResp.CallId = aReq.CallId;
		        //IRawTimeSeriesServiceCallback=>RawTimeSeriesServiceCallbackProxyImpl
		        System.String iparam0 = aReq.clientCookie;
		        // Resolves the stub id that the client supplied into a
		        // RawTimeSeriesServiceCallbackProxyImpl built over the same bus and infrastructure
		        // services as this stub.
		        var iparam1 = RawTimeSeriesServiceCallbackProxyImpl.GetProxyForStubID(aReq.serviceCallback_ProxyStubId, Bus, base.ProxyRemoteInfraServices, StubLocalInfraServices);
		        var cparams12 = new { clientCookie = iparam0, serviceCallback = iparam1,  };
		        TSResult returnValue = implementation.SetClientListener(cparams12.clientCookie, cparams12.serviceCallback);
		        
		        aResp.Result = TSResultDTO.CreateDTOObjectFromAPIObject(returnValue);
		        // IndexOf_SetClientListener is 0, the position at which the constructor registered
		        // this method.
		        this.PostDto(IndexOf_SetClientListener, aResp);
			}
			catch(Exception ex)
			{
			    // Any exception raised while deserializing, converting or running the
			    // implementation is only logged. Because PostDto has not been reached, the caller
			    // gets no response for this CallId.
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing SetClientListener request."), ex);
			}
		}
		
		void OnRemoveClientRequestReceived(byte[] request)
		{
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawTimeSeriesService_RemoveClient_Request aReq = GetDtoFromBytes<IRawTimeSeriesService_RemoveClient_Request>(request);
		        IRawTimeSeriesService_RemoveClient_Response aResp = new IRawTimeSeriesService_RemoveClient_Response();
		        
		        aResp.CallId = aReq.CallId;
		        System.String iparam0 = aReq.clientCookie;
		        var cparams13 = new { clientCookie = iparam0,  };
		        TSResult returnValue = implementation.RemoveClient(cparams13.clientCookie);
		        
		        aResp.Result = TSResultDTO.CreateDTOObjectFromAPIObject(returnValue);
		        this.PostDto(IndexOf_RemoveClient, aResp);
			}
			catch(Exception ex)
			{
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing RemoveClient request."), ex);
			}
		}
		
		void OnRequestDataRequestReceived(byte[] request)
		{
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawTimeSeriesService_RequestData_Request aReq = GetDtoFromBytes<IRawTimeSeriesService_RequestData_Request>(request);
		        IRawTimeSeriesService_RequestData_Response aResp = new IRawTimeSeriesService_RequestData_Response();
		        
		        aResp.CallId = aReq.CallId;
		        System.Int32 iparam0 = aReq.requestId;
		        System.String iparam1 = aReq.clientCookie;
		        // A null req DTO reaches the implementation as a null request instead of causing a
		        // failure.
		        TSDataRequest iparam2 = ((aReq.req == null) ? null : aReq.req.ConvertToAPIObject());
		        //IEnumerable<TSTasFilter> => TSTasFilterDTO[]
		        TSTasFilter[] iparam3 = ((aReq.filters == null) ? System.Linq.Enumerable.Empty<TSTasFilterDTO>() : (System.Collections.Generic.IEnumerable<TSTasFilterDTO>)aReq.filters).Select(dto => (dto == null) ? null : dto.ConvertToAPIObject()).ToArray();
		        var cparams14 = new { requestId = iparam0, clientCookie = iparam1, req = iparam2, filters = iparam3,  };
		        TSResult returnValue = implementation.RequestData(cparams14.requestId, cparams14.clientCookie, cparams14.req, cparams14.filters);
		        
		        aResp.Result = TSResultDTO.CreateDTOObjectFromAPIObject(returnValue);
		        this.PostDto(IndexOf_RequestData, aResp);
			}
			catch(Exception ex)
			{
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing RequestData request."), ex);
			}
		}
		
		void OnRequestViewListRequestReceived(byte[] request)
		{
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawTimeSeriesService_RequestViewList_Request aReq = GetDtoFromBytes<IRawTimeSeriesService_RequestViewList_Request>(request);
		        IRawTimeSeriesService_RequestViewList_Response aResp = new IRawTimeSeriesService_RequestViewList_Response();
		        
		        aResp.CallId = aReq.CallId;
		        System.Int32 iparam0 = aReq.requestId;
		        System.String iparam1 = aReq.clientCookie;
		        // As in RequestData, a missing req DTO is passed on as null. RequestAsset and
		        // RequestAssetList below do the same.
		        TSViewListRequest iparam2 = ((aReq.req == null) ? null : aReq.req.ConvertToAPIObject());
		        var cparams15 = new { requestId = iparam0, clientCookie = iparam1, req = iparam2,  };
		        TSResult returnValue = implementation.RequestViewList(cparams15.requestId, cparams15.clientCookie, cparams15.req);
		        
		        aResp.Result = TSResultDTO.CreateDTOObjectFromAPIObject(returnValue);
		        this.PostDto(IndexOf_RequestViewList, aResp);
			}
			catch(Exception ex)
			{
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing RequestViewList request."), ex);
			}
		}
		
		void OnRequestAssetRequestReceived(byte[] request)
		{
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawTimeSeriesService_RequestAsset_Request aReq = GetDtoFromBytes<IRawTimeSeriesService_RequestAsset_Request>(request);
		        IRawTimeSeriesService_RequestAsset_Response aResp = new IRawTimeSeriesService_RequestAsset_Response();
		        
		        aResp.CallId = aReq.CallId;
		        System.Int32 iparam0 = aReq.requestId;
		        System.String iparam1 = aReq.clientCookie;
		        TSAssetRequest iparam2 = ((aReq.req == null) ? null : aReq.req.ConvertToAPIObject());
		        var cparams16 = new { requestId = iparam0, clientCookie = iparam1, req = iparam2,  };
		        TSResult returnValue = implementation.RequestAsset(cparams16.requestId, cparams16.clientCookie, cparams16.req);
		        
		        aResp.Result = TSResultDTO.CreateDTOObjectFromAPIObject(returnValue);
		        this.PostDto(IndexOf_RequestAsset, aResp);
			}
			catch(Exception ex)
			{
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing RequestAsset request."), ex);
			}
		}
		
		void OnRequestAssetListRequestReceived(byte[] request)
		{
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawTimeSeriesService_RequestAssetList_Request aReq = GetDtoFromBytes<IRawTimeSeriesService_RequestAssetList_Request>(request);
		        IRawTimeSeriesService_RequestAssetList_Response aResp = new IRawTimeSeriesService_RequestAssetList_Response();
		        
		        aResp.CallId = aReq.CallId;
		        System.Int32 iparam0 = aReq.requestId;
		        System.String iparam1 = aReq.clientCookie;
		        TSAssetListRequest iparam2 = ((aReq.req == null) ? null : aReq.req.ConvertToAPIObject());
		        var cparams17 = new { requestId = iparam0, clientCookie = iparam1, req = iparam2,  };
		        TSResult returnValue = implementation.RequestAssetList(cparams17.requestId, cparams17.clientCookie, cparams17.req);
		        
		        aResp.Result = TSResultDTO.CreateDTOObjectFromAPIObject(returnValue);
		        this.PostDto(IndexOf_RequestAssetList, aResp);
			}
			catch(Exception ex)
			{
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing RequestAssetList request."), ex);
			}
		}
		
		void OnRequestFeedsRequestReceived(byte[] request)
		{
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawTimeSeriesService_RequestFeeds_Request aReq = GetDtoFromBytes<IRawTimeSeriesService_RequestFeeds_Request>(request);
		        IRawTimeSeriesService_RequestFeeds_Response aResp = new IRawTimeSeriesService_RequestFeeds_Response();
		        
		        aResp.CallId = aReq.CallId;
		        System.Int32 iparam0 = aReq.requestId;
		        System.String iparam1 = aReq.clientCookie;
		        // RequestFeeds and CancelRequest carry only the request id and the cookie, so no
		        // DTO conversion is needed.
		        var cparams18 = new { requestId = iparam0, clientCookie = iparam1,  };
		        TSResult returnValue = implementation.RequestFeeds(cparams18.requestId, cparams18.clientCookie);
		        
		        aResp.Result = TSResultDTO.CreateDTOObjectFromAPIObject(returnValue);
		        this.PostDto(IndexOf_RequestFeeds, aResp);
			}
			catch(Exception ex)
			{
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing RequestFeeds request."), ex);
			}
		}
		
		void OnCancelRequestRequestReceived(byte[] request)
		{
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawTimeSeriesService_CancelRequest_Request aReq = GetDtoFromBytes<IRawTimeSeriesService_CancelRequest_Request>(request);
		        IRawTimeSeriesService_CancelRequest_Response aResp = new IRawTimeSeriesService_CancelRequest_Response();
		        
		        aResp.CallId = aReq.CallId;
		        System.Int32 iparam0 = aReq.requestId;
		        System.String iparam1 = aReq.clientCookie;
		        var cparams19 = new { requestId = iparam0, clientCookie = iparam1,  };
		        TSResult returnValue = implementation.CancelRequest(cparams19.requestId, cparams19.clientCookie);
		        
		        aResp.Result = TSResultDTO.CreateDTOObjectFromAPIObject(returnValue);
		        this.PostDto(IndexOf_CancelRequest, aResp);
			}
			catch(Exception ex)
			{
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing CancelRequest request."), ex);
			}
		}
		
		
        /// <summary>
        /// If implementation is already mapped, returns its existing stub id and increments that
        /// stub's usage count. Otherwise it generates a new id, constructs a non-owning stub under
        /// it and records the pair. The constructed stub is not kept in a local here. If TryAdd
        /// fails, the method only logs an error and still returns the newly generated id.
        /// </summary>
        internal static string GetStubIdForImplementation(IRawTimeSeriesService implementation, IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, IStubManager stubServices)
        {
            string stubId;

            bool bret = ImplementationToStubIdMap.TryGetValue(implementation, out stubId);

            if (!bret)
            {
                stubId = StubBase.GenerateUniqueStubId("IRawTimeSeriesService");

                // stubServices is cast to the Stubs.IRemotingServices interface that the
                // constructor needs; an object that does not implement it makes the cast throw
                // InvalidCastException.
                new RawTimeSeriesServiceStubImpl(bus, remoteCoreProxy, (CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices)stubServices, stubId, implementation);

                bret = ImplementationToStubIdMap.TryAdd(implementation, stubId);
                if (!bret)
                {
                    Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
                }
            }
            else
            {
                // Only a reused stub's count is incremented here; this method does not increment
                // the count for a newly created stub.
                stubServices.IncrementStubUsageCount(stubId);
            }

            return stubId;
        }

        /// <summary>
        /// Removing the map entry first means a later GetStubIdForImplementation call for the same
        /// implementation creates a new stub instead of returning this disposed stub's id.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                //dispose all managed objects
                string dummy;
                ImplementationToStubIdMap.TryRemove(implementation, out dummy);
                
                // Only an owning stub disposes the implementation, and only if the implementation
                // is IDisposable. A non-owning stub leaves disposal to whoever supplied the
                // implementation.
                if (isImplementationOwner)
                {
                    IDisposable disimpl = implementation as IDisposable;
                    if (disimpl != null)
                    {
                        disimpl.Dispose();
                    }
                }
                implementation = null;
            }
            
            // base.Dispose runs for both values of disposing, after the managed cleanup above.
            base.Dispose(disposing);
        }    
        
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so the map is shared by all instances of this stub type. It is keyed by the
        /// implementation object under its own equality, so equal implementations share one stub
        /// id.
        /// </summary>
        internal static readonly ConcurrentDictionary<IRawTimeSeriesService, string> ImplementationToStubIdMap = new ConcurrentDictionary<IRawTimeSeriesService, string>();

        private IRawTimeSeriesService implementation;
        private readonly bool isImplementationOwner;
        /*  Method indexes  */
        static readonly int IndexOf_SetClientListener = 0;
        /// <summary>
        /// Together with SetClientListener at 0, these values follow the constructor's AddMethod
        /// order. Each handler passes its own index to PostDto, so reordering the registrations
        /// without updating these values would attach responses to the wrong method.
        /// </summary>
        static readonly int IndexOf_RemoveClient = 1;
        static readonly int IndexOf_RequestData = 2;
        static readonly int IndexOf_RequestViewList = 3;
        static readonly int IndexOf_RequestAsset = 4;
        static readonly int IndexOf_RequestAssetList = 5;
        static readonly int IndexOf_RequestFeeds = 6;
        static readonly int IndexOf_CancelRequest = 7;
    }
}
