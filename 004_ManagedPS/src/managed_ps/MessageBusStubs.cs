/*
 * Receives serialized requests for the raw UDAP service from the bus, runs each as a call on a
 * local IRawUdapService implementation, and posts back a response DTO that carries the request's
 * CallId. The constructor registers one handler per operation name with the base stub. Each
 * handler deserializes the bytes, calls the implementation, converts the result to a DTO and posts
 * it under a fixed response index. GetStubIdForImplementation keeps at most one map entry per
 * implementation in a static map shared by all instances: it creates a stub on first sight and
 * otherwise raises that stub's usage count. Dispose removes the entry and, when the stub owns the
 * implementation, disposes it too.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using CyvaVio.Eikon.Ipc.Stubs;
using CyvaVio.Eikon.Ipc.Proxies;
using CyvaVio.Eikon.Ipc.Base;
using System.Collections.Concurrent;

using System.Globalization;
using CyvaVio.Eikon.Ipc;
using Common.Logging;
using BusAdapter = CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace CyvaVio.Eikon.Ipc.Stubs
{
    public class RawUdapServiceStubImpl : StubBase
    {
        #region Fields
        
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared by every instance of this class. Entries are added in GetStubIdForImplementation
        /// and removed in Dispose, so an implementation maps to a stub id only while that stub is
        /// alive.
        /// </summary>
        internal static readonly ConcurrentDictionary<IRawUdapService, string> ImplementationToStubIdMap = new ConcurrentDictionary<IRawUdapService, string>();
        /// <summary>
        /// Response slots passed to PostDto follow the AddMethod registration order in the
        /// constructor: AddClient 0, RemoveClient 1, IsAlive 2, GetServiceState 3,
        /// SetHttpRequestListener 5. HttpRequest, the fifth registration, has no index because its
        /// handler posts nothing.
        /// </summary>
        private static readonly int IndexOf_AddClient = 0;
        private static readonly int IndexOf_RemoveClient = 1;
        private static readonly int IndexOf_IsAlive = 2;
        private static readonly int IndexOf_GetServiceState = 3;
        private static readonly int IndexOf_SetHttpRequestListener = 5;
        
        #endregion
        #region Code for generic stub generation

        private IRawUdapService implementation;

        /// <summary>
        /// When true, Dispose also disposes the implementation if it implements IDisposable. The
        /// shorter constructor passes false.
        /// </summary>
        private readonly bool isImplementationOwner;

        /// <summary>
        /// Initializes a new instance of the RawUdapServiceStubImpl class.
        /// </summary>
        /// <param name="bus">The eikon bus interface using which this stub should perform its operations.</param>     
        /// <param name="remoteCoreProxy">Remoting service offered by proxy side of infra which will be useful for working with </param>
        /// <param name="stubServices">Remoting service offered by server side of infra which will be useful for working with</param>
        /// <param name="stubId">The id to be associated with this stub</param>              
        /// <param name="implementation">The implementation of IRawUdapService which this stub is expected to serve</param>
        /// <param name="isImplementationOwner">true if this instance is the owner of given implemenation object.</param>
        public RawUdapServiceStubImpl(BusAdapter.IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, String stubId, IRawUdapService implementation, bool isImplementationOwner)
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRawUdapService",true)
        {
            this.implementation = implementation;
            this.isImplementationOwner = isImplementationOwner;
            //Add handlers for various message types that are supported
            AddMethod("AddClient", ProxyStubOptions.Postal, OnAddClientRequestReceived);
            AddMethod("RemoveClient", ProxyStubOptions.Postal, OnRemoveClientRequestReceived);
            AddMethod("IsAlive", ProxyStubOptions.Postal, OnIsAliveRequestReceived);
            AddMethod("GetServiceState", ProxyStubOptions.Postal, OnGetServiceStateRequestReceived);
            // Registered like the others, but its handler returns after the call without posting a
            // response.
            AddMethod("HttpRequest", ProxyStubOptions.Postal, OnHttpRequestRequestReceived);
            AddMethod("SetHttpRequestListener", ProxyStubOptions.Postal, OnSetHttpRequestListenerRequestReceived);
        }

        /// <summary>
        /// Initializes a new instance of the RawUdapServiceStubImpl class.
        /// </summary>
        /// <param name="bus">The eikon bus interface using which this stub should perform its operations.</param> 
        /// <param name="remoteCoreProxy">Remoting service offered by proxy side of infra which will be useful for working with </param>
        /// <param name="stubServices">Remoting service offered by server side of infra which will be useful for working with</param>
        /// <param name="stubId">The id to be associated with this stub</param>              
        /// <param name="implementation">The implementation of IRawUdapService which this stub is expected to serve</param>
        public RawUdapServiceStubImpl(BusAdapter.IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, String stubId, IRawUdapService implementation)
            : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
        {

        }

        #region Functions handling requests

        private void OnAddClientRequestReceived(byte[] request)
        {
            // This check sits outside the try, so a request reaching a disposed stub throws to
            // whoever invoked the handler instead of being logged here.
            ThrowIfDisposed();
            try
            {
                IRawUdapService_AddClient_Request rdto = GetDtoFromBytes<IRawUdapService_AddClient_Request>(request);
                IRawUdapService_AddClient_Response rdto__ = new IRawUdapService_AddClient_Response();
                // The CallId is copied into the response so the caller can pair the reply with its
                // request.
                rdto__.CallId = rdto.CallId;
                // The callback arrives as a stub id. GetProxyForStubID turns it into a proxy, so
                // the implementation's callbacks travel back over the same bus and infra services.
                var retVal = implementation.AddClient(rdto.appCode, rdto.clientVersion, RawUdapServiceCallbackProxyImpl.GetProxyForStubID(rdto.udapServiceCallback_ProxyStubId, this.Bus, ProxyRemoteInfraServices, StubLocalInfraServices));
                
                rdto__.Result = AddClientResultDTO.CreateDTOObjectFromAPIObject(retVal);
                PostDto(IndexOf_AddClient, rdto__);


            }
            catch (Exception ex) //Unexpected error.
            {

                // Exceptions are logged and swallowed, so if the call fails before PostDto, no
                // response is posted for this CallId.
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing AddClient request."), ex);
            }
        }

        private void OnRemoveClientRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                IRawUdapService_RemoveClient_Request rdto = GetDtoFromBytes<IRawUdapService_RemoveClient_Request>(request);
                // RemoveClient returns nothing, so a bare BaseDTO holding only the CallId serves
                // as the acknowledgement.
                BaseDTO rdto__ = new BaseDTO();
                rdto__.CallId = rdto.CallId;
                implementation.RemoveClient(rdto.clientCookie);
                

                PostDto(IndexOf_RemoveClient, rdto__);


            }
            catch (Exception ex) //Unexpected error.
            {

                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing RemoveClient request."), ex);
            }
        }

        private void OnIsAliveRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                IRawUdapService_IsAlive_Request rdto = GetDtoFromBytes<IRawUdapService_IsAlive_Request>(request);
                IRawUdapService_IsAlive_Response rdto__ = new IRawUdapService_IsAlive_Response();
                rdto__.CallId = rdto.CallId;
                var retVal = implementation.IsAlive();
                
                rdto__.Result = retVal;
                PostDto(IndexOf_IsAlive, rdto__);


            }
            catch (Exception ex) //Unexpected error.
            {

                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing IsAlive request."), ex);
            }
        }

        private void OnGetServiceStateRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                IRawUdapService_GetServiceState_Request rdto = GetDtoFromBytes<IRawUdapService_GetServiceState_Request>(request);
                IRawUdapService_GetServiceState_Response rdto__ = new IRawUdapService_GetServiceState_Response();
                rdto__.CallId = rdto.CallId;
                // The service field is converted by its numeric value. For example, 2 becomes
                // DataService.Chain, because DataServiceDTO and DataService declare their members
                // in the same order, None=0 through Ewf=5.
                var retVal = implementation.GetServiceState(rdto.clientCookie, (DataService)(int)rdto.service);
                
                rdto__.Result = ServiceStateResultDTO.CreateDTOObjectFromAPIObject(retVal);
                PostDto(IndexOf_GetServiceState, rdto__);


            }
            catch (Exception ex) //Unexpected error.
            {

                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing GetServiceState request."), ex);
            }
        }

        private void OnHttpRequestRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                IRawUdapService_HttpRequest_Request rdto = GetDtoFromBytes<IRawUdapService_HttpRequest_Request>(request);
                BaseDTO rdto__ = new BaseDTO();
                rdto__.CallId = rdto.CallId;
                // A null payload is passed to the implementation as null instead of being
                // converted.
                implementation.HttpRequest(rdto.clientCookie, rdto.requestPayload == null ? null : rdto.requestPayload.ConvertToAPIObject());
            }
            catch (Exception ex) //Unexpected error.
            {

                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing HttpRequest request."), ex);
            }
        }

        private void OnSetHttpRequestListenerRequestReceived(byte[] request)
        {
            ThrowIfDisposed();
            try
            {
                IRawUdapService_SetHttpRequestListener_Request rdto = GetDtoFromBytes<IRawUdapService_SetHttpRequestListener_Request>(request);
                IRawUdapService_SetHttpRequestListener_Response rdto__ = new IRawUdapService_SetHttpRequestListener_Response();
                rdto__.CallId = rdto.CallId;
                // As in AddClient, the listener stub id is turned into a callback proxy before the
                // implementation sees it.
                var retVal = implementation.SetHttpRequestListener(rdto.clientCookie, RawHttpRequestCallbackProxyImpl.GetProxyForStubID(rdto.rawHttpRequestCallback_ProxyStubId, this.Bus, ProxyRemoteInfraServices, StubLocalInfraServices));
                
                rdto__.Result = SetHttpRequestListenerResultDTO.CreateDTOObjectFromAPIObject(retVal);
                PostDto(IndexOf_SetHttpRequestListener, rdto__);


            }
            catch (Exception ex) //Unexpected error.
            {

                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing SetHttpRequestListener request."), ex);
            }
        }

        #endregion //Functions handling requests

        internal static string GetStubIdForImplementation(IRawUdapService implementation, BusAdapter.IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.ManagedInfra.IStubManager stubServices)
        {
            // On a lookup hit, the id is reused and the stub's usage count is raised. On a miss, a
            // new id and a new stub are created.
            string retVal;
            if (!ImplementationToStubIdMap.TryGetValue(implementation, out retVal))
            {
                retVal = GenerateUniqueStubId("IRawUdapService");
                // The five-argument constructor sets isImplementationOwner to false, so this stub
                // never disposes the caller's implementation.
                new RawUdapServiceStubImpl(bus, remoteCoreProxy, stubServices, retVal, implementation);

                // TryAdd fails only when the key is already present. The failure is logged, and
                // the newly generated id is still returned.
                if (!ImplementationToStubIdMap.TryAdd(implementation, retVal))
                {
                    Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
                }
            }
            else
            {
                // In the reuse path no stub is built, and the existing stub's count is raised
                // through the stub manager.
                stubServices.IncrementStubUsageCount(retVal);
            }
            return retVal;
        }

        protected override void Dispose(bool disposing)
        {
            // Map removal and implementation disposal happen only on explicit disposal.
            // base.Dispose runs in both cases.
            if (disposing)
            {
                string temp;
                // The entry is removed before the implementation is released, so a later
                // GetStubIdForImplementation for the same object builds a new stub instead of
                // returning this disposed one's id.
                ImplementationToStubIdMap.TryRemove(implementation, out temp);
                if (isImplementationOwner)
                {
                    var disposableImpl = implementation as IDisposable;
                    if (disposableImpl != null)
                    {
                        disposableImpl.Dispose();
                    }
                }
                // The reference is cleared after any disposal, so this stub keeps nothing
                // reachable through it.
                this.implementation = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    }

}
#pragma warning restore 1591
