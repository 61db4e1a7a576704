/*
 * Turns each call on the raw time series service into a request message posted over the bus, plus
 * a task that completes when the matching reply comes back. Every operation takes the same path. A
 * call id and a TaskCompletionSource are created, the arguments are copied into a request DTO, and
 * the source is stored under the call id in that operation's pending dictionary. The DTO is then
 * posted with the operation's index. The reply handler registered in the constructor decodes the
 * reply, removes the source by the reply's CallId and completes it, while a continuation maps
 * faults and cancellation to CommunicationException.
 */
using System;
using System.Threading.Tasks;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Udap.Ipc.Managed;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using Common.Logging;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Eikon.Ipc
{
    /// <summary>
    /// Relies on ProxyBase for the members used here but not declared here (Bus, CreateNewCallId,
    /// PostDto, GetDtoFromBytes, AddMethod, StubId and the remoting services). This class only adds
    /// the per-operation request building and reply matching.
    /// </summary>
    public class RawTimeSeriesServiceProxyImpl : ProxyBase, IRawTimeSeriesService
    {
        /// <summary>
        /// Contract Proxy-Stub ID of the method 'SetClientListener(System.String clientCookie, CyvaVio.Eikon.Ipc.Stubs.IRawTimeSeriesServiceCallback serviceCallback)'.
        /// </summary>
        private static readonly int IndexOf_SetClientListener = 0;
        /// <summary>
        /// Calls of SetClientListener still waiting for a reply, keyed by call id. An entry is
        /// added just before posting. It is removed by whichever comes first: the reply handler,
        /// the catch block after a posting failure, or the fault branch of the continuation.
        /// ConcurrentDictionary.TryRemove lets only one of them get the entry, so a reply arriving
        /// after a fault has removed it finds nothing and is dropped.
        /// </summary>
        private ConcurrentDictionary<uint, TaskCompletionSource<TSResult> > pendingSetClientListener = new ConcurrentDictionary<uint, TaskCompletionSource<TSResult> >();

        /// <summary>
        /// Contract Proxy-Stub ID of the method 'RemoveClient(System.String clientCookie)'.
        /// </summary>
        private static readonly int IndexOf_RemoveClient = 1;
        /// <summary>
        /// Same role as pendingSetClientListener, for RemoveClient. Each operation has its own
        /// dictionary, so a reply is looked up only among calls of its own operation.
        /// </summary>
        private ConcurrentDictionary<uint, TaskCompletionSource<TSResult> > pendingRemoveClient = new ConcurrentDictionary<uint, TaskCompletionSource<TSResult> >();

        /// <summary>
        /// Contract Proxy-Stub ID of the method 'RequestData(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSDataRequest req, CyvaVio.Eikon.Ipc.TSTasFilter[] filters)'.
        /// </summary>
        private static readonly int IndexOf_RequestData = 2;
        /// <summary>
        /// Pending RequestData calls, filled and drained in the same way as
        /// pendingSetClientListener.
        /// </summary>
        private ConcurrentDictionary<uint, TaskCompletionSource<TSResult> > pendingRequestData = new ConcurrentDictionary<uint, TaskCompletionSource<TSResult> >();

        /// <summary>
        /// Contract Proxy-Stub ID of the method 'RequestViewList(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSViewListRequest req)'.
        /// </summary>
        private static readonly int IndexOf_RequestViewList = 3;
        /// <summary>
        /// Pending RequestViewList calls, keyed by call id.
        /// </summary>
        private ConcurrentDictionary<uint, TaskCompletionSource<TSResult> > pendingRequestViewList = new ConcurrentDictionary<uint, TaskCompletionSource<TSResult> >();

        /// <summary>
        /// Contract Proxy-Stub ID of the method 'RequestAsset(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSAssetRequest req)'.
        /// </summary>
        private static readonly int IndexOf_RequestAsset = 4;
        /// <summary>
        /// Pending RequestAsset calls, keyed by call id.
        /// </summary>
        private ConcurrentDictionary<uint, TaskCompletionSource<TSResult> > pendingRequestAsset = new ConcurrentDictionary<uint, TaskCompletionSource<TSResult> >();

        /// <summary>
        /// Contract Proxy-Stub ID of the method 'RequestAssetList(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSAssetListRequest req)'.
        /// </summary>
        private static readonly int IndexOf_RequestAssetList = 5;
        /// <summary>
        /// Pending RequestAssetList calls, keyed by call id.
        /// </summary>
        private ConcurrentDictionary<uint, TaskCompletionSource<TSResult> > pendingRequestAssetList = new ConcurrentDictionary<uint, TaskCompletionSource<TSResult> >();

        /// <summary>
        /// Contract Proxy-Stub ID of the method 'RequestFeeds(System.Int32 requestId, System.String clientCookie)'.
        /// </summary>
        private static readonly int IndexOf_RequestFeeds = 6;
        /// <summary>
        /// Pending RequestFeeds calls, keyed by call id.
        /// </summary>
        private ConcurrentDictionary<uint, TaskCompletionSource<TSResult> > pendingRequestFeeds = new ConcurrentDictionary<uint, TaskCompletionSource<TSResult> >();

        /// <summary>
        /// Contract Proxy-Stub ID of the method 'CancelRequest(System.Int32 requestId, System.String clientCookie)'.
        /// </summary>
        private static readonly int IndexOf_CancelRequest = 7;
        /// <summary>
        /// Pending CancelRequest calls. These are kept apart from the dictionary of the request
        /// being canceled.
        /// </summary>
        private ConcurrentDictionary<uint, TaskCompletionSource<TSResult> > pendingCancelRequest = new ConcurrentDictionary<uint, TaskCompletionSource<TSResult> >();

        /// <summary>
        /// Timeout used by every overload that takes no timeout argument. It is set once in the
        /// constructor and is 30 seconds when the four-argument constructor is used.
        /// </summary>
        private readonly TimeSpan globalTimeout;

        /// <summary>
        /// Passes the interface name to the base class and registers one reply handler per
        /// operation. The handlers are added in the same order as the IndexOf_ values 0 through 7,
        /// and each one completes calls held in its own pending dictionary.
        /// </summary>
        public RawTimeSeriesServiceProxyImpl(IEikonBus bus, IRemotingServices proxyServices, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId, TimeSpan globalReceiveTimeout) : base(bus, proxyServices, stubServices, stubId, "IRawTimeSeriesService")
        {
            globalTimeout = globalReceiveTimeout;
            // Every operation is registered with ProxyStubOptions.None. Each handler receives the
            // raw reply bytes and decodes them itself.
            AddMethod("SetClientListener", ProxyStubOptions.None, OnSetClientListenerResponseReceived);
            AddMethod("RemoveClient", ProxyStubOptions.None, OnRemoveClientResponseReceived);
            AddMethod("RequestData", ProxyStubOptions.None, OnRequestDataResponseReceived);
            AddMethod("RequestViewList", ProxyStubOptions.None, OnRequestViewListResponseReceived);
            AddMethod("RequestAsset", ProxyStubOptions.None, OnRequestAssetResponseReceived);
            AddMethod("RequestAssetList", ProxyStubOptions.None, OnRequestAssetListResponseReceived);
            AddMethod("RequestFeeds", ProxyStubOptions.None, OnRequestFeedsResponseReceived);
            AddMethod("CancelRequest", ProxyStubOptions.None, OnCancelRequestResponseReceived);
        }

        /// <summary>
        /// Chains to the main constructor with a fixed receive timeout of 30 seconds.
        /// </summary>
        public RawTimeSeriesServiceProxyImpl(IEikonBus bus, IRemotingServices proxyServices, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices, string stubId) : this(bus, proxyServices, stubServices, stubId, TimeSpan.FromSeconds(30.0))
        {
        }

        /// <summary>
        /// Builds a new proxy on each call, with the default 30 second timeout. Two proxies built
        /// for the same stub id still compare equal through Equals below.
        /// </summary>
        public static CyvaVio.Eikon.Ipc.IRawTimeSeriesService GetProxyForStubID(string stubID, IEikonBus bus, IRemotingServices proxyServices, CyvaVio.Eikon.Ipc.Infra.Stubs.IRemotingServices stubServices)
        {
            CyvaVio.Eikon.Ipc.IRawTimeSeriesService returnProxy = new RawTimeSeriesServiceProxyImpl(bus, proxyServices, stubServices, stubID);
            return returnProxy;
        }

        #region IRawTimeSeriesService Interface Proxy

        /// <summary>
        /// Uses the timeout chosen at construction.
        /// </summary>
        public Task<TSResult>  SetClientListener(System.String clientCookie, CyvaVio.Eikon.Ipc.Stubs.IRawTimeSeriesServiceCallback serviceCallback)
        {
            return SetClientListener(clientCookie, serviceCallback, globalTimeout);
        }

        /// <summary>
        /// Sends the request and returns a task for the reply. The callback object itself never
        /// goes into the message: only a stub id derived from it is sent. The returned task either
        /// ends with the reply's converted TSResult, or faults with a CommunicationException that
        /// wraps the underlying failure.
        /// </summary>
        public Task<TSResult>  SetClientListener(System.String clientCookie, CyvaVio.Eikon.Ipc.Stubs.IRawTimeSeriesServiceCallback serviceCallback, TimeSpan timeout)
        {
            // The call id ties the posted request to its reply. The same value is written into the
            // DTO, used as the dictionary key, and captured by the continuation below so it can
            // remove the entry.
            uint callId = CreateNewCallId();
            // The caller never gets this task directly, only the wrapped one returned below. The
            // source is completed by the reply handler with a result, or by the catch block with
            // the posting error.
            TaskCompletionSource<TSResult> tcs = new TaskCompletionSource<TSResult>();
            try
            {
                IRawTimeSeriesService_SetClientListener_Request dto = new IRawTimeSeriesService_SetClientListener_Request();
                dto.clientCookie = clientCookie;
                // The stub id for the local callback implementation is obtained with the same bus
                // and the same pair of remoting services that this proxy uses.
                System.String serviceCallbackStubId = CyvaVio.Eikon.Ipc.Stubs.RawTimeSeriesServiceCallbackStubImpl.GetStubIdForImplementation(serviceCallback, Bus, this.ProxyRemoteInfraServices, this.StubLocalInfraServices);
                dto.serviceCallback_ProxyStubId = serviceCallbackStubId;
                dto.CallId = callId;
                // The source is registered before PostDto, so a reply that arrives at once can
                // already find it. If the call id is already present, TryAdd returns false and
                // nothing is posted for this call.
                if (pendingSetClientListener.TryAdd(callId, tcs))
                {
                    PostDto(IndexOf_SetClientListener, dto);
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while building or posting the DTO lands here. It is logged,
                // and if the pending entry can still be removed, it is set on the source so that
                // the caller's task faults with it.
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
                TaskCompletionSource<TSResult> outTcs;
                if (pendingSetClientListener.TryRemove(callId, out outTcs))
                {
                    // TrySetException returns false only when the source was already completed. In
                    // that case the exception is only logged.
                    if (!tcs.TrySetException(ex))
                    {
                        Logger.Warn(m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }
            // Both the timeout wrapper and the continuation run under TaskScheduler.Current,
            // because ContinueWith without a scheduler argument defaults to it. An exception
            // thrown inside the continuation faults the returned task. When awaiting, the caller
            // sees the CommunicationException itself; when reading Result or calling Wait, it
            // comes inside an AggregateException.
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t => 
            {
                // Faults include the posting error set by the catch block and any fault that
                // TimeoutAfter surfaces.
                if (t.IsFaulted)
                {
                    TaskCompletionSource<TSResult> outTcs;
                    // Removing the entry here means a reply that arrives later is ignored by the
                    // handler. If the catch block already removed the entry, this finds nothing
                    // and only logs a warning.
                    if (!pendingSetClientListener.TryRemove(callId, out outTcs))
                    {
                        Logger.Warn(m => m("An error occured during RawTimeSeriesServiceProxyImpl.SetClientListener() method invocation but the associated TaskCompletionSource was not found."));
                    }
                    // The inner exception is t.Exception, an AggregateException that holds the
                    // original failures.
                    throw new CommunicationException("An error occured on communication layer during RawTimeSeriesServiceProxyImpl.SetClientListener() method invocation. Please see inner exception for details.", t.Exception);
                } 
                else if (t.IsCanceled)
                {
                    // A canceled task also becomes a CommunicationException, but this one carries
                    // no inner exception.
                    throw new CommunicationException("Method RawTimeSeriesServiceProxyImpl.SetClientListener() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    // Reading Result does not block here, because the task has already run to
                    // completion. The value is null when the reply carried no result.
                    return t.Result;
                }
            });
        }

        /// <summary>
        /// Reply handler registered for SetClientListener in the constructor. It decodes the bytes,
        /// then completes the waiting call whose id matches the reply's CallId. A reply whose call
        /// id is not pending, for example because a fault already removed it, is dropped without a
        /// log entry.
        /// </summary>
        private void OnSetClientListenerResponseReceived(byte[] response)
        {
            IRawTimeSeriesService_SetClientListener_Response dto = GetDtoFromBytes<IRawTimeSeriesService_SetClientListener_Response>(response);

            TaskCompletionSource<TSResult> tcs;
            // TryRemove both finds the source and takes it out. This keeps the dictionary from
            // growing with answered calls and stops a duplicate reply with the same CallId from
            // completing anything.
            if (pendingSetClientListener.TryRemove(dto.CallId, out tcs))
            {
                // A null Result in the reply completes the call with null and no conversion is
                // attempted. Otherwise the DTO is converted back to the TSResult type the caller
                // expects.
                if (!tcs.TrySetResult(dto.Result == null ? null:dto.Result.ConvertToAPIObject()))
                {
                    // False means the source had already been completed. The warning is then the
                    // only effect of this reply.
                    Logger.Warn(m => m("Cannot set result in SetClientListenerResponseReceived"));
                }
            }
        }

        /// <summary>
        /// RemoveClient with the construction-time timeout.
        /// </summary>
        public Task<TSResult> RemoveClient(System.String clientCookie)
        {
            return RemoveClient(clientCookie, globalTimeout);
        }

        /// <summary>
        /// Same request and reply pattern as SetClientListener. The request carries only the client
        /// cookie and the call id.
        /// </summary>
        public Task<TSResult>  RemoveClient(System.String clientCookie, TimeSpan timeout)
        {
            uint callId = CreateNewCallId();
            TaskCompletionSource<TSResult> tcs = new TaskCompletionSource<TSResult>();
            try
            {
                IRawTimeSeriesService_RemoveClient_Request dto = new IRawTimeSeriesService_RemoveClient_Request();
                dto.clientCookie = clientCookie;
                dto.CallId = callId;
                // Registered before posting so the reply cannot arrive ahead of its entry.
                if (pendingRemoveClient.TryAdd(callId, tcs))
                {
                    PostDto(IndexOf_RemoveClient, dto);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
                TaskCompletionSource<TSResult> outTcs;
                if (pendingRemoveClient.TryRemove(callId, out outTcs))
                {
                    if (!tcs.TrySetException(ex))
                    {
                        Logger.Warn(m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t => 
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<TSResult> outTcs;
                    if (!pendingRemoveClient.TryRemove(callId, out outTcs))
                    {
                        Logger.Warn(m => m("An error occured during RawTimeSeriesServiceProxyImpl.RemoveClient() method invocation but the associated TaskCompletionSource was not found."));
                    }
                    throw new CommunicationException("An error occured on communication layer during RawTimeSeriesServiceProxyImpl.RemoveClient() method invocation. Please see inner exception for details.", t.Exception);
                } 
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawTimeSeriesServiceProxyImpl.RemoveClient() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });
        }

        /// <summary>
        /// Completes pending RemoveClient calls. It works like the SetClientListener handler, with
        /// its own DTO type and dictionary.
        /// </summary>
        private void OnRemoveClientResponseReceived(byte[] response)
        {
            IRawTimeSeriesService_RemoveClient_Response dto = GetDtoFromBytes<IRawTimeSeriesService_RemoveClient_Response>(response);

            TaskCompletionSource<TSResult> tcs;
            if (pendingRemoveClient.TryRemove(dto.CallId, out tcs))
            {
                if (!tcs.TrySetResult(dto.Result == null ? null:dto.Result.ConvertToAPIObject()))
                {
                    Logger.Warn(m => m("Cannot set result in RemoveClientResponseReceived"));
                }
            }
        }

        /// <summary>
        /// RequestData with the construction-time timeout.
        /// </summary>
        public Task<TSResult> RequestData(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSDataRequest req, CyvaVio.Eikon.Ipc.TSTasFilter[] filters)
        {
            return RequestData(requestId, clientCookie, req, filters, globalTimeout);
        }

        /// <summary>
        /// Same pattern again. The DTO carries the caller's requestId alongside the call id. Both
        /// travel in the message, but only the call id is used here to match the reply; the
        /// requestId is passed through untouched.
        /// </summary>
        public Task<TSResult>  RequestData(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSDataRequest req, CyvaVio.Eikon.Ipc.TSTasFilter[] filters, TimeSpan timeout)
        {
            uint callId = CreateNewCallId();
            TaskCompletionSource<TSResult> tcs = new TaskCompletionSource<TSResult>();
            try
            {
                IRawTimeSeriesService_RequestData_Request dto = new IRawTimeSeriesService_RequestData_Request();
                dto.requestId = requestId;
                dto.clientCookie = clientCookie;
                // A null request is sent as a null field. Otherwise it is converted to its DTO
                // form before posting.
                dto.req = req == null ? null:TSDataRequestDTO.CreateDTOObjectFromAPIObject(req);
                // Null filters become an empty array, so dto.filters is never null. For example,
                // filters == null gives a zero-length array, and three filters give three
                // converted DTOs in the same order. The conversion runs before TryAdd, so a
                // failure in it reaches the catch block before any entry exists.
                dto.filters = (filters == null ? Enumerable.Empty<CyvaVio.Eikon.Ipc.TSTasFilter>():filters).Select(filter => {
                    return TSTasFilterDTO.CreateDTOObjectFromAPIObject(filter);
                }).ToArray();
                dto.CallId = callId;
                // Registered before PostDto, as in SetClientListener.
                if (pendingRequestData.TryAdd(callId, tcs))
                {
                    PostDto(IndexOf_RequestData, dto);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
                TaskCompletionSource<TSResult> outTcs;
                if (pendingRequestData.TryRemove(callId, out outTcs))
                {
                    if (!tcs.TrySetException(ex))
                    {
                        Logger.Warn(m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t => 
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<TSResult> outTcs;
                    // Drops the entry on fault, so a late RequestData reply is ignored.
                    if (!pendingRequestData.TryRemove(callId, out outTcs))
                    {
                        Logger.Warn(m => m("An error occured during RawTimeSeriesServiceProxyImpl.RequestData() method invocation but the associated TaskCompletionSource was not found."));
                    }
                    throw new CommunicationException("An error occured on communication layer during RawTimeSeriesServiceProxyImpl.RequestData() method invocation. Please see inner exception for details.", t.Exception);
                } 
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawTimeSeriesServiceProxyImpl.RequestData() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });
        }

        /// <summary>
        /// Completes pending RequestData calls, matched by CallId in pendingRequestData.
        /// </summary>
        private void OnRequestDataResponseReceived(byte[] response)
        {
            IRawTimeSeriesService_RequestData_Response dto = GetDtoFromBytes<IRawTimeSeriesService_RequestData_Response>(response);

            TaskCompletionSource<TSResult> tcs;
            if (pendingRequestData.TryRemove(dto.CallId, out tcs))
            {
                // Null Result gives a null TSResult; otherwise the reply DTO is converted.
                if (!tcs.TrySetResult(dto.Result == null ? null:dto.Result.ConvertToAPIObject()))
                {
                    Logger.Warn(m => m("Cannot set result in RequestDataResponseReceived"));
                }
            }
        }

        /// <summary>
        /// RequestViewList with the construction-time timeout.
        /// </summary>
        public Task<TSResult> RequestViewList(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSViewListRequest req)
        {
            return RequestViewList(requestId, clientCookie, req, globalTimeout);
        }

        /// <summary>
        /// Follows the RequestData shape, without filters.
        /// </summary>
        public Task<TSResult>  RequestViewList(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSViewListRequest req, TimeSpan timeout)
        {
            uint callId = CreateNewCallId();
            TaskCompletionSource<TSResult> tcs = new TaskCompletionSource<TSResult>();
            try
            {
                IRawTimeSeriesService_RequestViewList_Request dto = new IRawTimeSeriesService_RequestViewList_Request();
                dto.requestId = requestId;
                dto.clientCookie = clientCookie;
                // A null request stays null and no conversion is attempted.
                dto.req = req == null ? null:TSViewListRequestDTO.CreateDTOObjectFromAPIObject(req);
                dto.CallId = callId;
                // Entry added before posting, keyed by the call id written into the DTO.
                if (pendingRequestViewList.TryAdd(callId, tcs))
                {
                    PostDto(IndexOf_RequestViewList, dto);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
                TaskCompletionSource<TSResult> outTcs;
                if (pendingRequestViewList.TryRemove(callId, out outTcs))
                {
                    if (!tcs.TrySetException(ex))
                    {
                        Logger.Warn(m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t => 
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<TSResult> outTcs;
                    if (!pendingRequestViewList.TryRemove(callId, out outTcs))
                    {
                        Logger.Warn(m => m("An error occured during RawTimeSeriesServiceProxyImpl.RequestViewList() method invocation but the associated TaskCompletionSource was not found."));
                    }
                    throw new CommunicationException("An error occured on communication layer during RawTimeSeriesServiceProxyImpl.RequestViewList() method invocation. Please see inner exception for details.", t.Exception);
                } 
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawTimeSeriesServiceProxyImpl.RequestViewList() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });
        }

        /// <summary>
        /// Completes pending RequestViewList calls from pendingRequestViewList.
        /// </summary>
        private void OnRequestViewListResponseReceived(byte[] response)
        {
            IRawTimeSeriesService_RequestViewList_Response dto = GetDtoFromBytes<IRawTimeSeriesService_RequestViewList_Response>(response);

            TaskCompletionSource<TSResult> tcs;
            if (pendingRequestViewList.TryRemove(dto.CallId, out tcs))
            {
                if (!tcs.TrySetResult(dto.Result == null ? null:dto.Result.ConvertToAPIObject()))
                {
                    Logger.Warn(m => m("Cannot set result in RequestViewListResponseReceived"));
                }
            }
        }

        /// <summary>
        /// RequestAsset with the construction-time timeout.
        /// </summary>
        public Task<TSResult> RequestAsset(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSAssetRequest req)
        {
            return RequestAsset(requestId, clientCookie, req, globalTimeout);
        }

        /// <summary>
        /// Asset request. It has the same flow, its own pending dictionary and index 4.
        /// </summary>
        public Task<TSResult>  RequestAsset(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSAssetRequest req, TimeSpan timeout)
        {
            uint callId = CreateNewCallId();
            TaskCompletionSource<TSResult> tcs = new TaskCompletionSource<TSResult>();
            try
            {
                IRawTimeSeriesService_RequestAsset_Request dto = new IRawTimeSeriesService_RequestAsset_Request();
                dto.requestId = requestId;
                dto.clientCookie = clientCookie;
                // Null stays null; otherwise the request is converted to TSAssetRequestDTO.
                dto.req = req == null ? null:TSAssetRequestDTO.CreateDTOObjectFromAPIObject(req);
                dto.CallId = callId;
                if (pendingRequestAsset.TryAdd(callId, tcs))
                {
                    PostDto(IndexOf_RequestAsset, dto);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
                TaskCompletionSource<TSResult> outTcs;
                if (pendingRequestAsset.TryRemove(callId, out outTcs))
                {
                    if (!tcs.TrySetException(ex))
                    {
                        Logger.Warn(m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t => 
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<TSResult> outTcs;
                    if (!pendingRequestAsset.TryRemove(callId, out outTcs))
                    {
                        Logger.Warn(m => m("An error occured during RawTimeSeriesServiceProxyImpl.RequestAsset() method invocation but the associated TaskCompletionSource was not found."));
                    }
                    throw new CommunicationException("An error occured on communication layer during RawTimeSeriesServiceProxyImpl.RequestAsset() method invocation. Please see inner exception for details.", t.Exception);
                } 
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawTimeSeriesServiceProxyImpl.RequestAsset() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });
        }

        /// <summary>
        /// Completes pending RequestAsset calls from pendingRequestAsset.
        /// </summary>
        private void OnRequestAssetResponseReceived(byte[] response)
        {
            IRawTimeSeriesService_RequestAsset_Response dto = GetDtoFromBytes<IRawTimeSeriesService_RequestAsset_Response>(response);

            TaskCompletionSource<TSResult> tcs;
            if (pendingRequestAsset.TryRemove(dto.CallId, out tcs))
            {
                if (!tcs.TrySetResult(dto.Result == null ? null:dto.Result.ConvertToAPIObject()))
                {
                    Logger.Warn(m => m("Cannot set result in RequestAssetResponseReceived"));
                }
            }
        }

        /// <summary>
        /// RequestAssetList with the construction-time timeout.
        /// </summary>
        public Task<TSResult> RequestAssetList(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSAssetListRequest req)
        {
            return RequestAssetList(requestId, clientCookie, req, globalTimeout);
        }

        /// <summary>
        /// Asset list request, index 5. The flow is the same as RequestAsset.
        /// </summary>
        public Task<TSResult>  RequestAssetList(System.Int32 requestId, System.String clientCookie, CyvaVio.Eikon.Ipc.TSAssetListRequest req, TimeSpan timeout)
        {
            uint callId = CreateNewCallId();
            TaskCompletionSource<TSResult> tcs = new TaskCompletionSource<TSResult>();
            try
            {
                IRawTimeSeriesService_RequestAssetList_Request dto = new IRawTimeSeriesService_RequestAssetList_Request();
                dto.requestId = requestId;
                dto.clientCookie = clientCookie;
                // Null stays null; otherwise the request is converted to TSAssetListRequestDTO.
                dto.req = req == null ? null:TSAssetListRequestDTO.CreateDTOObjectFromAPIObject(req);
                dto.CallId = callId;
                if (pendingRequestAssetList.TryAdd(callId, tcs))
                {
                    PostDto(IndexOf_RequestAssetList, dto);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
                TaskCompletionSource<TSResult> outTcs;
                if (pendingRequestAssetList.TryRemove(callId, out outTcs))
                {
                    if (!tcs.TrySetException(ex))
                    {
                        Logger.Warn(m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t => 
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<TSResult> outTcs;
                    if (!pendingRequestAssetList.TryRemove(callId, out outTcs))
                    {
                        Logger.Warn(m => m("An error occured during RawTimeSeriesServiceProxyImpl.RequestAssetList() method invocation but the associated TaskCompletionSource was not found."));
                    }
                    throw new CommunicationException("An error occured on communication layer during RawTimeSeriesServiceProxyImpl.RequestAssetList() method invocation. Please see inner exception for details.", t.Exception);
                } 
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawTimeSeriesServiceProxyImpl.RequestAssetList() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });
        }

        /// <summary>
        /// Completes pending RequestAssetList calls from pendingRequestAssetList.
        /// </summary>
        private void OnRequestAssetListResponseReceived(byte[] response)
        {
            IRawTimeSeriesService_RequestAssetList_Response dto = GetDtoFromBytes<IRawTimeSeriesService_RequestAssetList_Response>(response);

            TaskCompletionSource<TSResult> tcs;
            if (pendingRequestAssetList.TryRemove(dto.CallId, out tcs))
            {
                if (!tcs.TrySetResult(dto.Result == null ? null:dto.Result.ConvertToAPIObject()))
                {
                    Logger.Warn(m => m("Cannot set result in RequestAssetListResponseReceived"));
                }
            }
        }

        /// <summary>
        /// RequestFeeds with the construction-time timeout.
        /// </summary>
        public Task<TSResult> RequestFeeds(System.Int32 requestId, System.String clientCookie)
        {
            return RequestFeeds(requestId, clientCookie, globalTimeout);
        }

        /// <summary>
        /// Sends only the request id and the client cookie, so there is no request object to
        /// convert and nothing before TryAdd that converts arguments.
        /// </summary>
        public Task<TSResult>  RequestFeeds(System.Int32 requestId, System.String clientCookie, TimeSpan timeout)
        {
            uint callId = CreateNewCallId();
            TaskCompletionSource<TSResult> tcs = new TaskCompletionSource<TSResult>();
            try
            {
                IRawTimeSeriesService_RequestFeeds_Request dto = new IRawTimeSeriesService_RequestFeeds_Request();
                dto.requestId = requestId;
                dto.clientCookie = clientCookie;
                dto.CallId = callId;
                if (pendingRequestFeeds.TryAdd(callId, tcs))
                {
                    PostDto(IndexOf_RequestFeeds, dto);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
                TaskCompletionSource<TSResult> outTcs;
                if (pendingRequestFeeds.TryRemove(callId, out outTcs))
                {
                    if (!tcs.TrySetException(ex))
                    {
                        Logger.Warn(m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t => 
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<TSResult> outTcs;
                    if (!pendingRequestFeeds.TryRemove(callId, out outTcs))
                    {
                        Logger.Warn(m => m("An error occured during RawTimeSeriesServiceProxyImpl.RequestFeeds() method invocation but the associated TaskCompletionSource was not found."));
                    }
                    throw new CommunicationException("An error occured on communication layer during RawTimeSeriesServiceProxyImpl.RequestFeeds() method invocation. Please see inner exception for details.", t.Exception);
                } 
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawTimeSeriesServiceProxyImpl.RequestFeeds() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });
        }

        /// <summary>
        /// Completes pending RequestFeeds calls from pendingRequestFeeds.
        /// </summary>
        private void OnRequestFeedsResponseReceived(byte[] response)
        {
            IRawTimeSeriesService_RequestFeeds_Response dto = GetDtoFromBytes<IRawTimeSeriesService_RequestFeeds_Response>(response);

            TaskCompletionSource<TSResult> tcs;
            if (pendingRequestFeeds.TryRemove(dto.CallId, out tcs))
            {
                if (!tcs.TrySetResult(dto.Result == null ? null:dto.Result.ConvertToAPIObject()))
                {
                    Logger.Warn(m => m("Cannot set result in RequestFeedsResponseReceived"));
                }
            }
        }

        /// <summary>
        /// CancelRequest with the construction-time timeout.
        /// </summary>
        public Task<TSResult> CancelRequest(System.Int32 requestId, System.String clientCookie)
        {
            return CancelRequest(requestId, clientCookie, globalTimeout);
        }

        /// <summary>
        /// Names an earlier request by its request id and client cookie. The cancel is itself an
        /// ordinary call with its own call id, pending entry and timeout. It does not touch the
        /// pending entry or the task of the call it names.
        /// </summary>
        public Task<TSResult>  CancelRequest(System.Int32 requestId, System.String clientCookie, TimeSpan timeout)
        {
            uint callId = CreateNewCallId();
            TaskCompletionSource<TSResult> tcs = new TaskCompletionSource<TSResult>();
            try
            {
                IRawTimeSeriesService_CancelRequest_Request dto = new IRawTimeSeriesService_CancelRequest_Request();
                dto.requestId = requestId;
                dto.clientCookie = clientCookie;
                dto.CallId = callId;
                // Stored in pendingCancelRequest only, separate from the dictionary of the request
                // being canceled.
                if (pendingCancelRequest.TryAdd(callId, tcs))
                {
                    PostDto(IndexOf_CancelRequest, dto);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while posting DTO to wire."), ex);
                TaskCompletionSource<TSResult> outTcs;
                if (pendingCancelRequest.TryRemove(callId, out outTcs))
                {
                    if (!tcs.TrySetException(ex))
                    {
                        Logger.Warn(m => m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
                    }
                }
            }
            return tcs.Task.TimeoutAfter(timeout, TaskScheduler.Current).ContinueWith(t => 
            {
                if (t.IsFaulted)
                {
                    TaskCompletionSource<TSResult> outTcs;
                    if (!pendingCancelRequest.TryRemove(callId, out outTcs))
                    {
                        Logger.Warn(m => m("An error occured during RawTimeSeriesServiceProxyImpl.CancelRequest() method invocation but the associated TaskCompletionSource was not found."));
                    }
                    throw new CommunicationException("An error occured on communication layer during RawTimeSeriesServiceProxyImpl.CancelRequest() method invocation. Please see inner exception for details.", t.Exception);
                } 
                else if (t.IsCanceled)
                {
                    throw new CommunicationException("Method RawTimeSeriesServiceProxyImpl.CancelRequest() invocation has been canceled and did not run to completion.");
                }
                else
                {
                    return t.Result;
                }
            });
        }

        /// <summary>
        /// Completes pending CancelRequest calls from pendingCancelRequest.
        /// </summary>
        private void OnCancelRequestResponseReceived(byte[] response)
        {
            IRawTimeSeriesService_CancelRequest_Response dto = GetDtoFromBytes<IRawTimeSeriesService_CancelRequest_Response>(response);

            TaskCompletionSource<TSResult> tcs;
            if (pendingCancelRequest.TryRemove(dto.CallId, out tcs))
            {
                if (!tcs.TrySetResult(dto.Result == null ? null:dto.Result.ConvertToAPIObject()))
                {
                    Logger.Warn(m => m("Cannot set result in CancelRequestResponseReceived"));
                }
            }
        }

        #endregion

        /// <summary>
        /// Two proxies are equal when they point at the same stub id, whatever their timeouts or
        /// pending calls.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            RawTimeSeriesServiceProxyImpl p = obj as RawTimeSeriesServiceProxyImpl;
            // Casting to object makes this a reference comparison with null, so no overloaded ==
            // operator is involved. A non-proxy argument also ends here as false.
            if (((object)p) == null)
            {
                return false;
            }
            // Uses string equality on StubId, so two null ids compare equal.
            return this.StubId == p.StubId;
        }

        public override int GetHashCode()
        {
            // Hashes the same StubId that Equals compares, so equal proxies give equal hash codes.
            // A null StubId throws here.
            return this.StubId.GetHashCode();
        }

        /// <summary>
        /// One logger is shared by all instances. The lambda overloads used above build their
        /// message only when that log level is enabled.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
    }
}
