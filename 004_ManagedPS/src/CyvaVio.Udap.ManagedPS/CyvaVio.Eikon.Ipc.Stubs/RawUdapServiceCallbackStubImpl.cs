/*
 * Receives serialized IRawUdapServiceCallback calls from the bus and forwards them to a local
 * implementation. The constructor registers three handlers. The two state-change handlers convert
 * their argument and call the implementation without posting any response. IsAlive posts its
 * boolean result back under the request's CallId. Stub ids are shared per implementation through a
 * static map, with the same create-or-reuse and dispose rules as RawTimeSeriesServiceStubImpl.
 */
using System;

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
    public class RawUdapServiceCallbackStubImpl : StubBase
    {
        /// <summary>
        /// Registration order matters: IsAlive is registered third, which matches IndexOf_IsAlive
        /// being 2. isImplementationOwner controls whether Dispose disposes the implementation.
        /// </summary>
        public RawUdapServiceCallbackStubImpl(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, IRawUdapServiceCallback implementation, bool isImplementationOwner)
		: base(bus, remoteCoreProxy, stubServices, stubId, "IRawUdapServiceCallback", false)
		{
			this.implementation = implementation;
			this.isImplementationOwner = isImplementationOwner;
			
			AddMethod(@"OnUdapStateChanged", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnOnUdapStateChangedRequestReceived);
			
			AddMethod(@"OnDataServiceStateChanged", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnOnDataServiceStateChangedRequestReceived);
			
			AddMethod(@"IsAlive", ProxyStubOptions.ClientStubMethodTimeoutInfinite, OnIsAliveRequestReceived);
			
		}	

        /// <summary>
        /// This overload never takes ownership; GetStubIdForImplementation uses it.
        /// </summary>
        public RawUdapServiceCallbackStubImpl(IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, IRawUdapServiceCallback implementation)
        : this( bus,  remoteCoreProxy,  stubServices,  stubId,  implementation,  false)
        {
        }        
		
		
		void OnOnUdapStateChangedRequestReceived(byte[] request)
		{
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawUdapServiceCallback_OnUdapStateChanged_Request aReq = GetDtoFromBytes<IRawUdapServiceCallback_OnUdapStateChanged_Request>(request);
		        BaseDTO aResp = new BaseDTO();
		        
		        aResp.CallId = aReq.CallId;
		        // The raw state value is cast straight to UdapServiceState. A C# enum cast does
		        // not reject values that no member defines, so such values reach the
		        // implementation unchanged.
		        UdapServiceState iparam0 = (UdapServiceState)aReq.state;
		        
		        implementation.OnUdapStateChanged(iparam0);
			}
			catch(Exception ex)
			{
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing OnUdapStateChanged request."), ex);
			}
		}
		
		void OnOnDataServiceStateChangedRequestReceived(byte[] request)
		{
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawUdapServiceCallback_OnDataServiceStateChanged_Request aReq = GetDtoFromBytes<IRawUdapServiceCallback_OnDataServiceStateChanged_Request>(request);
		        BaseDTO aResp = new BaseDTO();
		        
		        aResp.CallId = aReq.CallId;
		        //IEikonServiceState =>  -> IEikonServiceStateDTO => IEikonServiceState
		        ServiceStateResult iparam0 = ((aReq.serviceState == null) ? null : aReq.serviceState.ConvertToAPIObject());
		        
		        implementation.OnDataServiceStateChanged(iparam0);
			}
			catch(Exception ex)
			{
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing OnDataServiceStateChanged request."), ex);
			}
		}
		
		void OnIsAliveRequestReceived(byte[] request)
		{
		    ThrowIfDisposed();
		    
		    try
		    {
		        IRawUdapServiceCallback_IsAlive_Request aReq = GetDtoFromBytes<IRawUdapServiceCallback_IsAlive_Request>(request);
		        IRawUdapServiceCallback_IsAlive_Response aResp = new IRawUdapServiceCallback_IsAlive_Response();
		        
		        aResp.CallId = aReq.CallId;
		        Boolean returnValue = implementation.IsAlive();
		        
		        aResp.Result = returnValue;
		        // IndexOf_IsAlive is 2, IsAlive's position among the three registered methods. A
		        // failure in IsAlive is only logged, and then no reply is posted.
		        this.PostDto(IndexOf_IsAlive, aResp);
			}
			catch(Exception ex)
			{
			    Logger.Error( CultureInfo.InvariantCulture, m=>m("A fatal error occured while processing IsAlive request."), ex);
			}
		}
		
		
        /// <summary>
        /// Returns the mapped stub id and increments its usage count. Otherwise it creates a
        /// non-owning stub under a freshly generated id and records it, logging an error if TryAdd
        /// fails while still returning the new id.
        /// </summary>
        internal static string GetStubIdForImplementation(IRawUdapServiceCallback implementation, IEikonBus bus, CyvaVio.Eikon.Ipc.Infra.IRemotingServices remoteCoreProxy, IStubManager stubServices)
        {
            string stubId;

            bool bret = ImplementationToStubIdMap.TryGetValue(implementation, out stubId);

            if (!bret)
            {
                stubId = StubBase.GenerateUniqueStubId("IRawUdapServiceCallback");

                new RawUdapServiceCallbackStubImpl(bus, remoteCoreProxy, (CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices)stubServices, stubId, implementation);

                bret = ImplementationToStubIdMap.TryAdd(implementation, stubId);
                if (!bret)
                {
                    Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while adding in ImplementationToStubIdMap"));
                }
            }
            else
            {
                stubServices.IncrementStubUsageCount(stubId);
            }

            return stubId;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                //dispose all managed objects
                string dummy;
                // Removing the entry lets a later lookup for the same implementation create a new
                // stub instead of reusing this disposed one.
                ImplementationToStubIdMap.TryRemove(implementation, out dummy);
                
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
            
            base.Dispose(disposing);
        }    
        
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static and keyed by the implementation object, so every instance of this stub type
        /// shares one lookup from implementation to stub id.
        /// </summary>
        internal static readonly ConcurrentDictionary<IRawUdapServiceCallback, string> ImplementationToStubIdMap = new ConcurrentDictionary<IRawUdapServiceCallback, string>();

        private IRawUdapServiceCallback implementation;
        private readonly bool isImplementationOwner;
        /*  Method indexes  */
        static readonly int IndexOf_IsAlive = 2;
    }
}
