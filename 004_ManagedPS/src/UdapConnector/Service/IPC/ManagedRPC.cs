/*
 * Defines the protobuf-net wire messages for an IPC channel, one class per remote call, named
 * after an interface and a method. Each _Request class carries a CallId and the call's arguments.
 * Some calls also have a _Response class, which carries a CallId and a single Result. Every class
 * puts CallId at tag 1 and the remaining members from tag 2 onward in parameter order. Those tag
 * numbers, not the property names, fix the byte layout both peers must agree on. The classes hold
 * no logic; protobuf-net reads the attributes to serialize them.
 */
using ProtoBuf;

namespace CyvaVio.Eikon.Ipc {
    /// <summary>
    /// Request for the time-series RemoveClient call: CallId at tag 1, the cookie at tag 2.
    /// Renaming a property leaves the wire unchanged, but renumbering a tag breaks any peer still
    /// built against the old numbers.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesService_RemoveClient_Request {
        /// <summary>
        /// CallId is a uint whose default is 0; protobuf-net skips implicit zero defaults when
        /// writing, so a CallId of 0 and a missing CallId decode to the same value.
        /// </summary>
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        /// <summary>
        /// A null cookie is left out of the stream entirely and decodes back as null.
        /// </summary>
        [ProtoMember(2)]
        internal string clientCookie { get; set; }
    }

    /// <summary>
    /// Result at tag 2 is a nested message, so TSResultDTO must itself be a protobuf-net contract
    /// for this response to serialize.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesService_RemoveClient_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal TSResultDTO Result { get; set; }
    }

    /// <summary>
    /// RequestData has four arguments after CallId, at tags 2 to 5: requestId, clientCookie, the
    /// request DTO and the filters.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesService_RequestData_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        /// <summary>
        /// requestId is a signed int. protobuf-net writes int as a plain varint by default, so 1
        /// takes one byte but -1 is sign-extended to ten bytes.
        /// </summary>
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal string clientCookie { get; set; }
        [ProtoMember(4)]
        internal TSDataRequestDTO req { get; set; }
        /// <summary>
        /// filters is a repeated field. An empty array writes no elements, so the receiver can get
        /// null instead of an empty array; handlers need to treat null and empty the same.
        /// </summary>
        [ProtoMember(5)]
        internal TSTasFilterDTO[] filters { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesService_RequestData_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal TSResultDTO Result { get; set; }
    }

    /// <summary>
    /// RequestViewList, RequestAsset and RequestAssetList follow the RequestData layout without
    /// filters: requestId at 2, cookie at 3, and a request DTO of their own type at 4.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesService_RequestViewList_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal string clientCookie { get; set; }
        [ProtoMember(4)]
        internal TSViewListRequestDTO req { get; set; }
    }

    /// <summary>
    /// Every _Response in the TSResultDTO group has the same two members, so only the class the
    /// receiver picks tells them apart.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesService_RequestViewList_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal TSResultDTO Result { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesService_RequestAsset_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal string clientCookie { get; set; }
        [ProtoMember(4)]
        internal TSAssetRequestDTO req { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesService_RequestAsset_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal TSResultDTO Result { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesService_RequestAssetList_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal string clientCookie { get; set; }
        [ProtoMember(4)]
        internal TSAssetListRequestDTO req { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesService_RequestAssetList_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal TSResultDTO Result { get; set; }
    }

    /// <summary>
    /// RequestFeeds takes no request DTO, only requestId at 2 and cookie at 3.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesService_RequestFeeds_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal string clientCookie { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesService_RequestFeeds_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal TSResultDTO Result { get; set; }
    }

    /// <summary>
    /// CancelRequest has the same members and tags as RequestFeeds. The protobuf format carries no
    /// type name, so the bytes of the two are identical and the receiver must already know which
    /// class to decode.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesService_CancelRequest_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal string clientCookie { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesService_CancelRequest_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal TSResultDTO Result { get; set; }
    }

    /// <summary>
    /// Callback messages keep requestId at tag 2 and put the payload at tag 3. Most data callbacks
    /// add receptionType at tag 4.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnDataReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSDataRecordDTO[] records { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    /// <summary>
    /// OnViewListReceived is the only records callback here with nothing at tag 4. Adding a
    /// receptionType later would need a new tag that older peers skip as unknown.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnViewListReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSViewListRecordDTO[] records { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnAssetTradingSessionReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSAssetTradingSessionRecordDTO[] records { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnAssetHolidayReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSAssetHolidayRecordDTO[] records { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnAssetQualifierReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSAssetQualifierRecordDTO[] records { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnAssetEconDataReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSAssetEconDataRecordDTO[] records { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnAssetConversionReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSAssetConversionRecordDTO[] records { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    /// <summary>
    /// From OnAssetDataReceived to OnAssetExchangeReceived, tag 3 holds a single record, not an
    /// array. Each of these messages therefore delivers exactly one record, while the array
    /// callbacks can deliver many or none.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnAssetDataReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSAssetDataRecordDTO record { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnAssetCurrencyReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSAssetCurrencyRecordDTO record { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnAssetUnitReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSAssetUnitRecordDTO record { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnAssetTimezoneReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSAssetTimezoneRecordDTO record { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnAssetExchangeReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSAssetExchangeRecordDTO record { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    /// <summary>
    /// OnFeedsReceived returns to the array form, paired with the RequestFeeds request above
    /// through requestId.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnFeedsReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSFeedRecordDTO[] records { get; set; }
        [ProtoMember(4)]
        internal TSDataReceptionTypeDTO receptionType { get; set; }
    }

    /// <summary>
    /// OnError replaces the records with errorType at tag 3 and a free-text errorMessage at tag 4.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnError_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSErrorTypeDTO errorType { get; set; }
        [ProtoMember(4)]
        internal string errorMessage { get; set; }
    }

    /// <summary>
    /// OnStatusChanged carries only a status DTO at tag 3, with no records.
    /// </summary>
    [ProtoContract]
    internal class IRawTimeSeriesServiceCallback_OnStatusChanged_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal int requestId { get; set; }
        [ProtoMember(3)]
        internal TSRequestStatusDTO status { get; set; }
    }

    /// <summary>
    /// AddClient sends appCode and clientVersion, then refers to a callback object by a string id
    /// at tag 4. The callback itself never crosses the wire, only this identifier.
    /// </summary>
    [ProtoContract]
    internal class IRawUdapService_AddClient_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal string appCode { get; set; }
        [ProtoMember(3)]
        internal string clientVersion { get; set; }
        [ProtoMember(4)]
        internal string udapServiceCallback_ProxyStubId { get; set; }
    }

    /// <summary>
    /// AddClient responds with an AddClientResultDTO rather than the TSResultDTO used by the
    /// time-series calls.
    /// </summary>
    [ProtoContract]
    internal class IRawUdapService_AddClient_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal AddClientResultDTO Result { get; set; }
    }

    /// <summary>
    /// This RemoveClient request has the same fields and tags as the time-series one, yet it is a
    /// separate class for a different interface.
    /// </summary>
    [ProtoContract]
    internal class IRawUdapService_RemoveClient_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal string clientCookie { get; set; }
    }

    /// <summary>
    /// IsAlive needs no argument, so its request holds only CallId.
    /// </summary>
    [ProtoContract]
    internal class IRawUdapService_IsAlive_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
    }

    [ProtoContract]
    internal class IRawUdapService_IsAlive_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        /// <summary>
        /// false is the bool default and is not written. A response whose Result is false therefore
        /// has only CallId on the wire and still decodes as false.
        /// </summary>
        [ProtoMember(2)]
        internal bool Result { get; set; }
    }

    /// <summary>
    /// GetServiceState sends the cookie at 2 and a DataServiceDTO naming the service at 3.
    /// </summary>
    [ProtoContract]
    internal class IRawUdapService_GetServiceState_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal string clientCookie { get; set; }
        [ProtoMember(3)]
        internal DataServiceDTO service { get; set; }
    }

    [ProtoContract]
    internal class IRawUdapService_GetServiceState_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal ServiceStateResultDTO Result { get; set; }
    }

    /// <summary>
    /// HttpRequest wraps the whole HTTP request in one payload DTO at tag 3, next to the cookie.
    /// </summary>
    [ProtoContract]
    internal class IRawUdapService_HttpRequest_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal string clientCookie { get; set; }
        [ProtoMember(3)]
        internal HttpRequestPayloadDTO requestPayload { get; set; }
    }

    /// <summary>
    /// SetHttpRequestListener registers a callback the same way AddClient does, as a string stub
    /// id, here at tag 3.
    /// </summary>
    [ProtoContract]
    internal class IRawUdapService_SetHttpRequestListener_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal string clientCookie { get; set; }
        [ProtoMember(3)]
        internal string rawHttpRequestCallback_ProxyStubId { get; set; }
    }

    [ProtoContract]
    internal class IRawUdapService_SetHttpRequestListener_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal SetHttpRequestListenerResultDTO Result { get; set; }
    }

    [ProtoContract]
    internal class IRawUdapServiceCallback_OnUdapStateChanged_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal UdapServiceStateDTO state { get; set; }
    }

    /// <summary>
    /// OnDataServiceStateChanged reuses ServiceStateResultDTO, the type GetServiceState returns, so
    /// pushed and polled service state share one shape.
    /// </summary>
    [ProtoContract]
    internal class IRawUdapServiceCallback_OnDataServiceStateChanged_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal ServiceStateResultDTO serviceState { get; set; }
    }

    /// <summary>
    /// The callback side has its own IsAlive pair, laid out exactly like the service's.
    /// </summary>
    [ProtoContract]
    internal class IRawUdapServiceCallback_IsAlive_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
    }

    [ProtoContract]
    internal class IRawUdapServiceCallback_IsAlive_Response {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal bool Result { get; set; }
    }

    /// <summary>
    /// OnResponseReceived delivers the HTTP response payload at tag 2.
    /// </summary>
    [ProtoContract]
    internal class IRawHttpRequestCallback_OnResponseReceived_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal HttpResponsePayloadDTO responsePayload { get; set; }
    }

    /// <summary>
    /// OnProxyDestroyed carries a stub id string at tag 2, the same kind of value the _ProxyStubId
    /// fields above send.
    /// </summary>
    [ProtoContract]
    internal class IRemotingServices_OnProxyDestroyed_Request {
        [ProtoMember(1)]
        internal uint CallId { get; set; }
        [ProtoMember(2)]
        internal string proxyStubID { get; set; }
    }
}
