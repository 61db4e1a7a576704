/*
 * Serves IRawDataService requests that return other services as stub ids. Each of the two handlers
 * decodes a request carrying a client cookie, asks an overridable method for the stub id to
 * return, and posts that id in the response. The base versions of those methods throw, so a
 * subclass must override them. Otherwise each request ends in a logged error and no response. Stub
 * reuse and disposal follow the same static-map scheme as the other stub classes.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Collections.Generic;
using Common.Logging;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.ManagedInfra;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using CyvaVio.Udap.Ipc.Managed.Common.Converters;

namespace CyvaVio.Eikon.Ipc.Stubs
{
    using DTOs;

    /// <summary>
    /// Stub implementation for RawDataServiceStubImpl
    /// </summary>
    public class RawDataServiceStubImpl : StubBase
    {
        /// <summary>
        /// Only the six-argument constructor can set this to true. When it is true, Dispose also
        /// disposes the implementation if it is IDisposable.
        /// </summary>
        private readonly bool isImplementationOwner;
        private IRawDataService implementation;

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This process-wide map from implementation to stub id is filled by
        /// GetStubIdForImplementation and cleared per entry in Dispose.
        /// </summary>
        internal static readonly ConcurrentDictionary<IRawDataService, string> ImplementationToStubIdMap = 
            new ConcurrentDictionary<IRawDataService, string>();

        /// <summary>
        /// These response slots for PostDto follow the order of the two AddMethod calls below.
        /// </summary>
        private static readonly int IndexOf_GetRawRealTimeService = 0;
        private static readonly int IndexOf_GetRawChainService = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="RawDataServiceStubImpl" /> class.
        /// </summary>
        public RawDataServiceStubImpl(IEikonBus bus, IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, string stubId, IRawDataService implementation, bool isImplementationOwner) 
            : base(bus, remoteCoreProxy, stubServices, stubId, "IRawDataService", true)
        {
            this.implementation = implementation;
            this.isImplementationOwner = isImplementationOwner;

            base.AddMethod("GetRawRealTimeService", ProxyStubOptions.Opt0, OnGetRawRealTimeServiceRequestReceived);
            base.AddMethod("GetRawChainService", ProxyStubOptions.Opt0, OnGetRawChainServiceRequestReceived);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RawDataServiceStubImpl" /> class.
        /// </summary>
        public RawDataServiceStubImpl(IEikonBus bus, IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, string stubId, IRawDataService implementation) 
            : this(bus, remoteCoreProxy, stubServices, stubId, implementation, false)
        { }

        private void OnGetRawRealTimeServiceRequestReceived(byte[] request)
        {
            // This check sits outside the try, so a disposed stub throws to the invoker instead of
            // logging.
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawDataService_GetRawRealTimeService_Request>(request);
                // Response params
                var dtoOut = new IRawDataService_GetRawRealTimeService_Response
                {
                    CallId = dtoIn.CallId
                };
                // This handler does not use the implementation field. The result is whatever
                // string the override returns for the cookie.
                dtoOut.Result = GetStubIdFor_GetRawRealTimeService( 
                            dtoIn.clientCookie );
                PostDto(IndexOf_GetRawRealTimeService, dtoOut);
            }
            catch (Exception e)
            {
                // This catch also receives the NotImplementedException from a hook that was not
                // overridden. In that case the request gets no response.
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing GetRawRealTimeService request."), e);
            }
        }

        /// <summary>
        /// Override this to produce the stub id returned for GetRawRealTimeService. The returned
        /// string is posted unchanged as the result.
        /// </summary>
        public virtual string GetStubIdFor_GetRawRealTimeService(string clientCookie)
        {
            throw new NotImplementedException("Hookable methods must be manually implemented by developer");
        }

        private void OnGetRawChainServiceRequestReceived(byte[] request)
        {
            base.ThrowIfDisposed();

            try
            {
                // Request
                var dtoIn = GetDtoFromBytes<IRawDataService_GetRawChainService_Request>(request);
                // Response params
                var dtoOut = new IRawDataService_GetRawChainService_Response
                {
                    CallId = dtoIn.CallId
                };
                // This follows the same path as GetRawRealTimeService, using its own hook and
                // response slot 1.
                dtoOut.Result = GetStubIdFor_GetRawChainService( 
                            dtoIn.clientCookie );
                PostDto(IndexOf_GetRawChainService, dtoOut);
            }
            catch (Exception e)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("A fatal error occured while processing GetRawChainService request."), e);
            }
        }

        /// <summary>
        /// This throws until it is overridden. The handler above catches and logs the exception.
        /// </summary>
        public virtual string GetStubIdFor_GetRawChainService(string clientCookie)
        {
            throw new NotImplementedException("Hookable methods must be manually implemented by developer");
        }

        /// <summary>
        /// The first export of an implementation creates a stub and a map entry. Later exports of
        /// the same object only increment its usage count and return the stored id.
        /// </summary>
        internal static string GetStubIdForImplementation(IRawDataService implementation, IEikonBus bus, IRemotingServices remoteCoreProxy, IStubManager stubServices)
        {
            string stubId;
            bool createStub = !ImplementationToStubIdMap.TryGetValue(implementation, out stubId);

            if (createStub)
            {
                stubId = GenerateUniqueStubId("IRawDataService");
                // The five-argument constructor is used, so this stub does not own the
                // implementation.
                new RawDataServiceStubImpl(bus, remoteCoreProxy, (Infra.Stubs.IRemotingServices)stubServices, stubId, implementation);
                var added = ImplementationToStubIdMap.TryAdd(implementation, stubId);
                if (!added)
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
            if (disposing)
            {
                string tempString;
                // Removing the entry lets a later export of the same object build a new stub.
                ImplementationToStubIdMap.TryRemove(implementation, out tempString);
                if (isImplementationOwner)
                {
                    var d = implementation as IDisposable;
                    if (d != null)
                    {
                        d.Dispose();
                    }
                }
                implementation = null;
            }
            // The base cleanup runs whether disposing is true or false.
            base.Dispose(disposing);
        }
    }
}
