/*
 * Acts as the calling side of IRawUdapService over an IEikonBus. Each request-reply method gets a
 * new call id and parks a TaskCompletionSource under that id in that method's concurrent
 * dictionary. It then fills a request DTO and posts it under the method's index. The response
 * handler registered in the constructor decodes the reply, removes the entry by call id and
 * completes the task. Every returned task is wrapped with a timeout and a continuation that turns
 * faults and cancellations into CommunicationException. HttpRequest is one-way and keeps no
 * pending state.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Globalization;
using Common.Logging;
using ProtoBuf;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;
using CyvaVio.Eikon.Ipc.Generated;
using CyvaVio.Eikon.Ipc.Infra;
using CyvaVio.Eikon.Ipc.Infra.Stubs;
using CyvaVio.Eikon.Ipc.Stubs;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;
using CyvaVio.Eikon.Ipc.Measures;
namespace CyvaVio.Eikon.Ipc {
/// <summary>
/// Proxy class implementation
/// </summary>

public class RawUdapServiceProxyImpl : ProxyBase, IRawUdapService {
/// <summary>
/// Used by every overload that takes no explicit timeout; the four-argument constructor sets it to
/// 30 seconds.
/// </summary>
private readonly TimeSpan globalTimeout;
private static readonly ILog Logger=LogManager.GetCurrentClassLogger();
/// <summary>
/// These index values match the position of each AddMethod call in the constructor (AddClient first
/// at 0, SetHttpRequestListener last at 5), and each is passed to PostDto to say which method a DTO
/// belongs to.
/// </summary>
private static readonly Int32 IndexOf_AddClient=0;
private static readonly Int32 IndexOf_RemoveClient=1;
private static readonly Int32 IndexOf_IsAlive=2;
private static readonly Int32 IndexOf_GetServiceState=3;
private static readonly Int32 IndexOf_HttpRequest=4;
private static readonly Int32 IndexOf_SetHttpRequestListener=5;
//pending async calls
private ConcurrentDictionary<UInt32,TaskCompletionSource<AddClientResult>> pendingAddClient=new ConcurrentDictionary<UInt32,TaskCompletionSource<AddClientResult>>();
/// <summary>
/// Each pending map holds the tasks still awaiting a reply, keyed by call id. An entry leaves the
/// map in one of three places: the response handler, the catch block after a failed post, or the
/// faulted branch of the continuation. Whichever runs first wins, because
/// ConcurrentDictionary.TryRemove succeeds only once per key.
/// </summary>
private ConcurrentDictionary<UInt32,TaskCompletionSource<Object>> pendingRemoveClient=new ConcurrentDictionary<UInt32,TaskCompletionSource<Object>>();
private ConcurrentDictionary<UInt32,TaskCompletionSource<Boolean>> pendingIsAlive=new ConcurrentDictionary<UInt32,TaskCompletionSource<Boolean>>();
private ConcurrentDictionary<UInt32,TaskCompletionSource<ServiceStateResult>> pendingGetServiceState=new ConcurrentDictionary<UInt32,TaskCompletionSource<ServiceStateResult>>();
private ConcurrentDictionary<UInt32,TaskCompletionSource<SetHttpRequestListenerResult>> pendingSetHttpRequestListener=new ConcurrentDictionary<UInt32,TaskCompletionSource<SetHttpRequestListenerResult>>();
/// <summary>
/// Registers one response handler per request-reply method, so replies arriving on the bus are
/// routed to the matching On...ResponseReceived method.
/// </summary>
public RawUdapServiceProxyImpl(IEikonBus bus,Infra.IRemotingServices proxyServices,Infra.Stubs.IRemotingServices stubServices,String stubId,System.TimeSpan globalReceiveTimeout):base(bus,proxyServices,stubServices,stubId,"IRawUdapService") {
globalTimeout=globalReceiveTimeout;
AddMethod("AddClient",ProxyStubOptions.None,OnAddClientResponseReceived);
AddMethod("RemoveClient",ProxyStubOptions.None,OnRemoveClientResponseReceived);
AddMethod("IsAlive",ProxyStubOptions.None,OnIsAliveResponseReceived);
AddMethod("GetServiceState",ProxyStubOptions.None,OnGetServiceStateResponseReceived);
// Registered without a handler because HttpRequest expects no reply.
AddMethod("HttpRequest",ProxyStubOptions.None);
AddMethod("SetHttpRequestListener",ProxyStubOptions.None,OnSetHttpRequestListenerResponseReceived);
}

/// <summary>
/// Same as the main constructor with a 30 second receive timeout.
/// </summary>
public RawUdapServiceProxyImpl(IEikonBus bus,Infra.IRemotingServices proxyServices,Infra.Stubs.IRemotingServices stubServices,String stubId):this(bus,proxyServices,stubServices,stubId,TimeSpan.FromSeconds(30)) {
}

/// <summary>
/// Returns a fresh proxy on every call; two proxies made for the same stub id still compare equal
/// through Equals.
/// </summary>
public static IRawUdapService GetProxyForStubID(String stubID,IEikonBus bus,Infra.IRemotingServices proxyServices,Infra.Stubs.IRemotingServices stubServices) {
var newProxyObject=new CyvaVio.Eikon.Ipc.RawUdapServiceProxyImpl(bus,proxyServices,stubServices,stubID);
return newProxyObject;
}
#region Async method with default timeout
/// <inheritdoc cref="IRawUdapService.AddClient" />
public Task<AddClientResult> AddClient(String appCode,String clientVersion,Stubs.IRawUdapServiceCallback udapServiceCallback) {
return AddClient( appCode,clientVersion,udapServiceCallback,globalTimeout);
}
#endregion
#region Async method with specific timeout
/// <inheritdoc cref="IRawUdapService.AddClient" />
public Task<AddClientResult> AddClient(String appCode,String clientVersion,Stubs.IRawUdapServiceCallback udapServiceCallback,TimeSpan timeout) {
// The call id is the only link between this request and its reply, so it is written into the DTO
// and used as the dictionary key.
var callId=CreateNewCallId();
var tcs=new TaskCompletionSource<AddClientResult>();
try {
var dto=new IRawUdapService_AddClient_Request();
dto.appCode=appCode;
dto.clientVersion=clientVersion;
// The callback object itself is not sent; it is turned into a stub id string, and only that string
// travels in the DTO.
String udapServiceCallbackId=RawUdapServiceCallbackStubImpl.GetStubIdForImplementation(udapServiceCallback,Bus,ProxyRemoteInfraServices,StubLocalInfraServices);
dto.udapServiceCallback_ProxyStubId=udapServiceCallbackId;
dto.CallId=callId;
// The DTO is posted only after the task is registered. A reply that arrives quickly can then
// always find its entry.
if(pendingAddClient.TryAdd(callId,tcs)) {
PostDto(IndexOf_AddClient,dto);
}
}catch(Exception ex) {
// The exception is logged here and also handed to the caller through the task below.
Logger.Error(CultureInfo.InvariantCulture,m=>m("An error occured while posting DTO to wire."),ex);
TaskCompletionSource<AddClientResult> outTcs;
// The task is faulted only if this call still owned the pending entry. If the entry was already
// gone, TrySetException is skipped.
if(pendingAddClient.TryRemove(callId,out outTcs) &&!tcs.TrySetException(ex)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
}
}
// Faults from the wrapped task surface as CommunicationException with the AggregateException as
// inner exception. Cancellation surfaces as CommunicationException with no inner exception.
// Otherwise the reply value is passed through.
return tcs.Task.TimeoutAfter(timeout,System.Threading.Tasks.TaskScheduler.Current).ContinueWith(t=>{
if(t.IsFaulted) {
TaskCompletionSource<AddClientResult> invalidTcs;
// On a fault the entry is removed so that a reply arriving later finds nothing and is dropped. The
// warning covers the case where the catch block already removed it.
if(!pendingAddClient.TryRemove(callId,out invalidTcs)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("An error occured during RawUdapServiceProxyImpl.AddClient() method invocation but the associated TaskCompletionSource was not found."));
}
throw new CommunicationException("An error occured on communication layer during RawUdapServiceProxyImpl.AddClient() method invocation. Please see inner exception for details.",t.Exception);
}
if(t.IsCanceled) {
throw new CommunicationException("Method RawUdapServiceProxyImpl.AddClient() invocation has been canceled and did not run to completion.");
}
return t.Result;
});
}
#endregion
#region Method response and error received
private void OnAddClientResponseReceived(byte[] response) {
// The reply bytes are decoded into the AddClient response DTO, whose CallId selects the pending
// task.
var re=GetDtoFromBytes<IRawUdapService_AddClient_Response>(response);
TaskCompletionSource<AddClientResult> tcs;
// Replies whose call id is no longer pending, for example after a timeout removed it, are ignored
// without logging.
if(pendingAddClient.TryRemove(re.CallId,out tcs)) {
// A null result in the reply stays null; otherwise the wire object is converted to the API type
// before completing the task.
if(!tcs.TrySetResult(re.Result==null ? null : re.Result.ConvertToAPIObject())) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("Cannot set result in AddClientResponseReceived"));
}
}
}
#endregion
#region Async method with default timeout
/// <inheritdoc cref="IRawUdapService.RemoveClient" />
public Task RemoveClient(String clientCookie) {
return RemoveClient( clientCookie,globalTimeout);
}
#endregion
#region Async method with specific timeout
/// <inheritdoc cref="IRawUdapService.RemoveClient" />
public Task RemoveClient(String clientCookie,TimeSpan timeout) {
// RemoveClient follows the same register-then-post pattern as AddClient, only with a clientCookie
// field and no callback.
var callId=CreateNewCallId();
var tcs=new TaskCompletionSource<Object>();
try {
var dto=new IRawUdapService_RemoveClient_Request();
dto.clientCookie=clientCookie;
dto.CallId=callId;
if(pendingRemoveClient.TryAdd(callId,tcs)) {
PostDto(IndexOf_RemoveClient,dto);
}
}catch(Exception ex) {
Logger.Error(CultureInfo.InvariantCulture,m=>m("An error occured while posting DTO to wire."),ex);
TaskCompletionSource<Object> outTcs;
if(pendingRemoveClient.TryRemove(callId,out outTcs) &&!tcs.TrySetException(ex)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
}
}
return tcs.Task.TimeoutAfter(timeout,System.Threading.Tasks.TaskScheduler.Current).ContinueWith(t=>{
if(t.IsFaulted) {
TaskCompletionSource<Object> invalidTcs;
if(!pendingRemoveClient.TryRemove(callId,out invalidTcs)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("An error occured during RawUdapServiceProxyImpl.RemoveClient() method invocation but the associated TaskCompletionSource was not found."));
}
throw new CommunicationException("An error occured on communication layer during RawUdapServiceProxyImpl.RemoveClient() method invocation. Please see inner exception for details.",t.Exception);
}
if(t.IsCanceled) {
throw new CommunicationException("Method RawUdapServiceProxyImpl.RemoveClient() invocation has been canceled and did not run to completion.");
}
// The task carries no useful value; the reply handler always sets null.
return t.Result;
});
}
#endregion
#region Method response and error received
private void OnRemoveClientResponseReceived(byte[] response) {
// The reply is decoded only as BaseDTO, because nothing beyond the call id is read from it.
var re=GetDtoFromBytes<BaseDTO>(response);
TaskCompletionSource<Object> tcs;
// The task is completed with null, which lets the Task returned to the caller finish.
if(pendingRemoveClient.TryRemove(re.CallId,out tcs)&& !tcs.TrySetResult(null)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("Cannot set result in RemoveClientResponseReceived"));
}
}
#endregion
#region Async method with default timeout
/// <inheritdoc cref="IRawUdapService.IsAlive" />
public Task<Boolean> IsAlive() {
return IsAlive( globalTimeout);
}
#endregion
#region Async method with specific timeout
/// <inheritdoc cref="IRawUdapService.IsAlive" />
public Task<Boolean> IsAlive(TimeSpan timeout) {
// IsAlive sends a request carrying only the call id.
var callId=CreateNewCallId();
var tcs=new TaskCompletionSource<Boolean>();
try {
var dto=new IRawUdapService_IsAlive_Request();
dto.CallId=callId;
if(pendingIsAlive.TryAdd(callId,tcs)) {
PostDto(IndexOf_IsAlive,dto);
}
}catch(Exception ex) {
Logger.Error(CultureInfo.InvariantCulture,m=>m("An error occured while posting DTO to wire."),ex);
TaskCompletionSource<Boolean> outTcs;
if(pendingIsAlive.TryRemove(callId,out outTcs) &&!tcs.TrySetException(ex)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
}
}
return tcs.Task.TimeoutAfter(timeout,System.Threading.Tasks.TaskScheduler.Current).ContinueWith(t=>{
if(t.IsFaulted) {
TaskCompletionSource<Boolean> invalidTcs;
if(!pendingIsAlive.TryRemove(callId,out invalidTcs)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("An error occured during RawUdapServiceProxyImpl.IsAlive() method invocation but the associated TaskCompletionSource was not found."));
}
throw new CommunicationException("An error occured on communication layer during RawUdapServiceProxyImpl.IsAlive() method invocation. Please see inner exception for details.",t.Exception);
}
if(t.IsCanceled) {
throw new CommunicationException("Method RawUdapServiceProxyImpl.IsAlive() invocation has been canceled and did not run to completion.");
}
return t.Result;
});
}
#endregion
#region Method response and error received
private void OnIsAliveResponseReceived(byte[] response) {
var re=GetDtoFromBytes<IRawUdapService_IsAlive_Response>(response);
TaskCompletionSource<Boolean> tcs;
// The boolean from the reply is set directly, with no conversion step.
if(pendingIsAlive.TryRemove(re.CallId,out tcs) && !tcs.TrySetResult(re.Result)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("Cannot set result in IsAliveResponseReceived"));
}
}
#endregion
#region Async method with default timeout
/// <inheritdoc cref="IRawUdapService.GetServiceState" />
public Task<ServiceStateResult> GetServiceState(String clientCookie,DataService service) {
return GetServiceState(clientCookie,service,globalTimeout);
}
#endregion
#region Async method with specific timeout
/// <inheritdoc cref="IRawUdapService.GetServiceState" />
public Task<ServiceStateResult> GetServiceState(String clientCookie,DataService service,TimeSpan timeout) {
var callId=CreateNewCallId();
var tcs=new TaskCompletionSource<ServiceStateResult>();
try {
var dto=new IRawUdapService_GetServiceState_Request();
dto.clientCookie=clientCookie;
// The API enum value is cast to its DTO counterpart for the wire.
dto.service=(DataServiceDTO)service;
dto.CallId=callId;
if(pendingGetServiceState.TryAdd(callId,tcs)) {
PostDto(IndexOf_GetServiceState,dto);
}
}catch(Exception ex) {
Logger.Error(CultureInfo.InvariantCulture,m=>m("An error occured while posting DTO to wire."),ex);
TaskCompletionSource<ServiceStateResult> outTcs;
if(pendingGetServiceState.TryRemove(callId,out outTcs) &&!tcs.TrySetException(ex)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
}
}
// Same timeout and continuation handling as AddClient, keyed on pendingGetServiceState.
return tcs.Task.TimeoutAfter(timeout,System.Threading.Tasks.TaskScheduler.Current).ContinueWith(t=>{
if(t.IsFaulted) {
TaskCompletionSource<ServiceStateResult> invalidTcs;
if(!pendingGetServiceState.TryRemove(callId,out invalidTcs)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("An error occured during RawUdapServiceProxyImpl.GetServiceState() method invocation but the associated TaskCompletionSource was not found."));
}
throw new CommunicationException("An error occured on communication layer during RawUdapServiceProxyImpl.GetServiceState() method invocation. Please see inner exception for details.",t.Exception);
}
if(t.IsCanceled) {
throw new CommunicationException("Method RawUdapServiceProxyImpl.GetServiceState() invocation has been canceled and did not run to completion.");
}
return t.Result;
});
}
#endregion
#region Method response and error received
private void OnGetServiceStateResponseReceived(byte[] response) {
var re=GetDtoFromBytes<IRawUdapService_GetServiceState_Response>(response);
TaskCompletionSource<ServiceStateResult> tcs;
if(pendingGetServiceState.TryRemove(re.CallId,out tcs)) {
// As with AddClient, a null result is kept as null rather than converted.
if(!tcs.TrySetResult(re.Result==null ? null : re.Result.ConvertToAPIObject())) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("Cannot set result in GetServiceStateResponseReceived"));
}
}
}
#endregion
#region Async method, no response

/// <inheritdoc cref="IRawUdapService.HttpRequest" />
public void HttpRequest(String clientCookie,HttpRequestPayload requestPayload) {
// A call id is still assigned even though no reply is tracked for it.
var callId=CreateNewCallId();
try {
var dto=new IRawUdapService_HttpRequest_Request();
dto.clientCookie=clientCookie;
// A null payload is sent as null; otherwise it is copied into its DTO form.
dto.requestPayload=requestPayload==null ? null : HttpRequestPayloadDTO.CreateDTOObjectFromAPIObject(requestPayload);
dto.CallId=callId;
PostDto(IndexOf_HttpRequest,dto);
}catch(Exception ex) {
// Errors are only logged. The method returns void and no task exists, so the caller never learns
// the post failed.
Logger.Error(CultureInfo.InvariantCulture,m=>m("An error occured while posting DTO to wire."),ex);
}
}
#endregion
#region Async method with default timeout
/// <inheritdoc cref="IRawUdapService.SetHttpRequestListener" />
public Task<SetHttpRequestListenerResult> SetHttpRequestListener(String clientCookie,Stubs.IRawHttpRequestCallback rawHttpRequestCallback) {
return SetHttpRequestListener(clientCookie,rawHttpRequestCallback,globalTimeout);
}
#endregion
#region Async method with specific timeout
/// <inheritdoc cref="IRawUdapService.SetHttpRequestListener" />
public Task<SetHttpRequestListenerResult> SetHttpRequestListener(String clientCookie,Stubs.IRawHttpRequestCallback rawHttpRequestCallback,TimeSpan timeout) {
var callId=CreateNewCallId();
var tcs=new TaskCompletionSource<SetHttpRequestListenerResult>();
try {
var dto=new IRawUdapService_SetHttpRequestListener_Request();
dto.clientCookie=clientCookie;
// The HTTP callback is passed by stub id, in the same way as the AddClient callback.
String rawHttpRequestCallbackId=RawHttpRequestCallbackStubImpl.GetStubIdForImplementation(rawHttpRequestCallback,Bus,ProxyRemoteInfraServices,StubLocalInfraServices);
dto.rawHttpRequestCallback_ProxyStubId=rawHttpRequestCallbackId;
dto.CallId=callId;
// Registration again comes before the post, so an early reply finds its pending entry.
if(pendingSetHttpRequestListener.TryAdd(callId,tcs)) {
PostDto(IndexOf_SetHttpRequestListener,dto);
}
}catch(Exception ex) {
Logger.Error(CultureInfo.InvariantCulture,m=>m("An error occured while posting DTO to wire."),ex);
TaskCompletionSource<SetHttpRequestListenerResult> outTcs;
if(pendingSetHttpRequestListener.TryRemove(callId,out outTcs) &&!tcs.TrySetException(ex)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("An error occured but the associated TaskCompletionSource does not allow exception to be set. The end-user will not see this exception."));
}
}
// Faults and cancellation are mapped to CommunicationException as in the other request-reply
// methods.
return tcs.Task.TimeoutAfter(timeout,System.Threading.Tasks.TaskScheduler.Current).ContinueWith(t=>{
if(t.IsFaulted) {
TaskCompletionSource<SetHttpRequestListenerResult> invalidTcs;
if(!pendingSetHttpRequestListener.TryRemove(callId,out invalidTcs)) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("An error occured during RawUdapServiceProxyImpl.SetHttpRequestListener() method invocation but the associated TaskCompletionSource was not found."));
}
throw new CommunicationException("An error occured on communication layer during RawUdapServiceProxyImpl.SetHttpRequestListener() method invocation. Please see inner exception for details.",t.Exception);
}
if(t.IsCanceled) {
throw new CommunicationException("Method RawUdapServiceProxyImpl.SetHttpRequestListener() invocation has been canceled and did not run to completion.");
}
return t.Result;
});
}
#endregion
#region Method response and error received
private void OnSetHttpRequestListenerResponseReceived(byte[] response) {
var re=GetDtoFromBytes<IRawUdapService_SetHttpRequestListener_Response>(response);
TaskCompletionSource<SetHttpRequestListenerResult> tcs;
if(pendingSetHttpRequestListener.TryRemove(re.CallId,out tcs)) {
// The reply result is null-checked, converted to the API type and then used to complete the
// listener task.
if(!tcs.TrySetResult(re.Result==null ? null : re.Result.ConvertToAPIObject())) {
Logger.Warn(CultureInfo.InvariantCulture,m=>m("Cannot set result in SetHttpRequestListenerResponseReceived"));
}
}
}
#endregion
#region Proxy equals & getHashCode methods
/// <summary>
/// Checks whether two proxy instances are equals or not
/// </summary>
/// <param name="obj"></param>
/// <returns></returns>
public override bool Equals(Object obj) {
// Null never equals a proxy.
if(obj==null) {
return false;
}
// The 'as' cast accepts this type and any type derived from it. Any other type yields null and the
// method returns false.
var target=obj as CyvaVio.Eikon.Ipc.RawUdapServiceProxyImpl;
// Casting to Object makes this a plain reference null check that no operator overload can change.
if((Object)target==null) {
return false;
}
// Proxies are equal when they point at the same stub id, regardless of bus or timeout settings.
return StubId==target.StubId;
}
/// <summary>
/// Gets hashcode
/// </summary>
/// <returns></returns>
public override int GetHashCode() {
// The hash comes from StubId alone, matching Equals so equal proxies produce equal hash codes.
return StubId.GetHashCode();
}
#endregion
}
}
