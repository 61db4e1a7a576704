/*
 * Declares protobuf-net contracts for the messages of an IPC protocol: request classes carry a
 * call's arguments, response classes carry its Result, and callback request classes carry data
 * sent back through subscription and service callbacks. Every class puts a UInt32 CallId at tag 1
 * and numbers the remaining members from 2 in the order they are declared. Members are internal
 * properties, and protobuf-net serializes them because they carry ProtoMember attributes. Callback
 * objects never appear as members: each one is passed as a string whose name ends in ProxyStubId.
 * The classes hold no logic or shared state, so the order of calls that uses them lives in their
 * callers.
 */
using System;

using CyvaVio.Eikon.Ipc;

using ProtoBuf;
using ProtoBuf.Meta;

namespace CyvaVio.Eikon.Ipc
{
    #region Service methods Request/Response
    // IRawRealtimeService.AddItems
    [ProtoContractAttribute]
    internal class IRawRealtimeService_AddItems_Response
    {
        /// <summary>
        /// CallId is a varint at field 1, so its tag byte is 0x08 ((1&lt;&lt;3)|0). A CallId of 5
        /// encodes as 0x08 0x05, and 300 encodes as 0x08 0xAC 0x02: the low seven bits are 0x2C
        /// with the continuation bit set, and 300&gt;&gt;7 leaves 2.
        /// </summary>
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        /// <summary>
        /// The wire identifies a field by its tag number, not its property name. A member can be
        /// renamed freely, but changing a number breaks decoding by any peer that still uses the
        /// old numbering.
        /// </summary>
        [ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }
    
    // IRawRealtimeService.RemoveItems
    [ProtoContractAttribute]
    internal class IRawRealtimeService_RemoveItems_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        /// <summary>
        /// An Int32 uses plain varint encoding by default, so a subscriptionId of 42 is 0x10 0x2A
        /// (tag (2&lt;&lt;3)|0 = 16). A negative id is sign-extended to ten bytes.
        /// </summary>
        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        /// <summary>
        /// A string array is a repeated field: each element is written as its own tag-3 entry. A
        /// null array and an empty array both produce no bytes, so the receiver cannot tell the two
        /// apart.
        /// </summary>
        [ProtoMember(3)]
        internal String[] item { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeService_RemoveItems_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    // IRawRealtimeService.SubscribeOrderBook
    [ProtoContractAttribute]
    internal class IRawRealtimeService_SubscribeOrderBook_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RawOrderBookRequestDTO subscriptionRequest { get; set; }

        /// <summary>
        /// The callback travels as a string, not as an object reference. A value written here
        /// starts with tag byte 0x1A ((3&lt;&lt;3)|2), followed by its UTF-8 byte length and then
        /// the bytes.
        /// </summary>
        [ProtoMember(3)]
        internal string subscriptionCallback_ProxyStubId { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeService_SubscribeOrderBook_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTSubscriptionResultDTO Result { get; set; }
    }

    // IRawRealtimeService.SubscribeGenericMessage
    [ProtoContractAttribute]
    internal class IRawRealtimeService_SubscribeGenericMessage_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RawGenericMessageRequestDTO subscriptionRequest { get; set; }

        /// <summary>
        /// This has the same tag-3 string slot as the order-book request, but its name tells the
        /// receiver which callback interface the string stands for.
        /// </summary>
        [ProtoMember(3)]
        internal string genericMessageCallback_ProxyStubId { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeService_SubscribeGenericMessage_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTSubscriptionResultDTO Result { get; set; }
    }

    // IRawRealtimeService.SendGenericMessage
    [ProtoContractAttribute]
    internal class IRawRealtimeService_SendGenericMessage_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        /// <summary>
        /// messageName and message are both strings at adjacent tags. A swap can only be caught by
        /// their numbers, because their wire types are identical.
        /// </summary>
        [ProtoMember(3)]
        internal String messageName { get; set; }

        [ProtoMember(4)]
        internal String message { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeService_SendGenericMessage_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    // IRawRealtimeService.SubscribeGenericMessageEx
    [ProtoContractAttribute]
    internal class IRawRealtimeService_SubscribeGenericMessageEx_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RawGenericMessageRequestExDTO subscriptionRequest { get; set; }

        /// <summary>
        /// The Ex request differs from SubscribeGenericMessage only in the type at tag 2 and in the
        /// name of the tag-3 string. Their tag-3 strings therefore sit in the same wire position.
        /// </summary>
        [ProtoMember(3)]
        internal string genericMessageCallbackEx_ProxyStubId { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeService_SubscribeGenericMessageEx_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTSubscriptionResultDTO Result { get; set; }
    }

    #endregion Service methods Request/Response

    #region Callback methods Request
    /// <summary>
    /// The Ex and non-Ex OnImage and OnUpdate classes have identical layouts: CallId,
    /// subscriptionId, then a RawRealtimeRecordDTO array at tag 3. Protobuf carries no type name,
    /// so the bytes alone don't say which class was meant, and the reading side must pick the
    /// class.
    /// </summary>
    [ProtoContractAttribute]
    internal class IRawRealtimeSubscriptionCallbackEx_OnImage_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal RawRealtimeRecordDTO[] records { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeSubscriptionCallbackEx_OnUpdate_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }
        
        [ProtoMember(3)]
        internal RawRealtimeRecordDTO[] records { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeSubscriptionCallbackEx_OnStatusEx_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        /// <summary>
        /// The Ex status callback carries a whole array of RawRealtimeStatusDTO at tag 3. The
        /// non-Ex OnStatus below carries a single item string and an Int32 code instead, so the two
        /// layouts are not interchangeable.
        /// </summary>
        [ProtoMember(3)]
        internal RawRealtimeStatusDTO[] itemStatuses { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeSubscriptionCallback_OnImage_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal RawRealtimeRecordDTO[] records { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeSubscriptionCallback_OnUpdate_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }
        
        [ProtoMember(3)]
        internal RawRealtimeRecordDTO[] records { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeSubscriptionCallback_OnStatus_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        /// <summary>
        /// Tag 3 holds one item name and tag 4 its status code, so each status change for a
        /// subscription needs its own message.
        /// </summary>
        [ProtoMember(3)]
        internal String item { get; set; }

        [ProtoMember(4)]
        internal Int32 statusCode { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawRealtimeServiceCallback_OnServiceStatusChanged_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal String name { get; set; }

        [ProtoMember(3)]
        internal String realServiceName { get; set; }

        [ProtoMember(4)]
        internal String description { get; set; }

        /// <summary>
        /// The two Booleans are varints holding 0 or 1. A flag that is absent on the wire reads
        /// back as false, because the property then keeps its default.
        /// </summary>
        [ProtoMember(5)]
        internal Boolean isLocalContribService { get; set; }

        [ProtoMember(6)]
        internal Boolean isRealService { get; set; }
        
        /// <summary>
        /// state is the only non-primitive member of this message. It sits at tag 7, after the
        /// three strings at 2 to 4 and the two flags.
        /// </summary>
        [ProtoMember(7)]
        internal ServiceStateDTO state { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawOrderBookSubscriptionCallback_OnImage_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        /// <summary>
        /// An order-book image carries three independent arrays at tags 3, 4 and 5: summary, bid
        /// side and ask side. An empty side and a missing side decode the same way.
        /// </summary>
        [ProtoMember(3)]
        internal RawOrderBookRecordDTO[] summary { get; set; }

        [ProtoMember(4)]
        internal RawOrderBookRecordDTO[] bidSideRecords { get; set; }

        [ProtoMember(5)]
        internal RawOrderBookRecordDTO[] askSideRecords { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawOrderBookSubscriptionCallback_OnUpdate_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal RawOrderBookRecordDTO[] summary { get; set; }

        [ProtoMember(4)]
        internal RawOrderBookRecordDTO[] bidSideRecords { get; set; }

        /// <summary>
        /// The update interleaves the sides. The bid records at 4 are followed by the bid key
        /// updates at 5, and the ask records at 6 by the ask key updates at 7. As a result
        /// askSideRecords is tag 5 in OnImage but tag 6 here, so the same member name has a
        /// different number in each class.
        /// </summary>
        [ProtoMember(5)]
        internal RawOrderBookKeyUpdateDTO[] addedRemovedBidItems { get; set; }

        [ProtoMember(6)]
        internal RawOrderBookRecordDTO[] askSideRecords { get; set; }

        [ProtoMember(7)]
        internal RawOrderBookKeyUpdateDTO[] addedRemovedAskItems { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawOrderBookSubscriptionCallback_OnStatus_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal String item { get; set; }

        [ProtoMember(4)]
        internal Int32 statusCode { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawDataService_GetRawRealTimeService_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        /// <summary>
        /// clientCookie is the only argument here and in GetRawChainService, so both requests have
        /// the same wire layout.
        /// </summary>
        [ProtoMember(2)]
        internal String clientCookie { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawDataService_GetRawRealTimeService_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        /// <summary>
        /// The result is returned as a plain string, not as a result DTO like the realtime
        /// responses use.
        /// </summary>
        [ProtoMember(2)]
        internal String Result { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawDataService_GetRawChainService_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal String clientCookie { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawDataService_GetRawChainService_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal String Result { get; set; }
    }

    // IRawChainService.SetClientListener
    [ProtoContractAttribute]
    internal class IRawChainService_SetClientListener_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        /// <summary>
        /// In this listener request the callback string is at tag 2 because there is no
        /// clientCookie. The time-series listener request further down puts clientCookie at 2 and
        /// the callback at 3.
        /// </summary>
        [ProtoMember(2)]
        internal String serviceCallback_ProxyStubId { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawChainService_SetClientListener_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    // IRawChainService.RemoveClientListener
    [ProtoContractAttribute]
    internal class IRawChainService_RemoveClientListener_Request
    {
        /// <summary>
        /// With CallId as the only member, a request with CallId 7 encodes as just the two bytes
        /// 0x08 0x07.
        /// </summary>
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }
    }

    // IRawChainService.Subscribe
    [ProtoContractAttribute]
    internal class IRawChainService_Subscribe_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal String chain { get; set; }

        [ProtoMember(3)]
        internal String service { get; set; }

        /// <summary>
        /// mode and requestMode come between the string arguments and the callback id, so they fix
        /// tags 4 and 5 in both chain subscribe requests.
        /// </summary>
        [ProtoMember(4)]
        internal OpenModeDTO mode { get; set; }

        [ProtoMember(5)]
        internal RawChainRequestModeDTO requestMode { get; set; }

        [ProtoMember(6)]
        internal String subscriptionCallback_ProxyStubId { get; set; }

        /// <summary>
        /// skipHeader is tag 7 here, but tag 8 in SubscribeWithExcludedRanges.
        /// </summary>
        [ProtoMember(7)]
        internal Boolean skipHeader { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawChainService_Subscribe_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTSubscriptionResultDTO Result { get; set; }
    }

    // IRawChainService.SubscribeWithExcludedRanges
    [ProtoContractAttribute]
    internal class IRawChainService_SubscribeWithExcludedRanges_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal String chain { get; set; }

        [ProtoMember(3)]
        internal String service { get; set; }

        [ProtoMember(4)]
        internal OpenModeDTO mode { get; set; }

        [ProtoMember(5)]
        internal RawChainRequestModeDTO requestMode { get; set; }

        /// <summary>
        /// Inserting excludedRanges at 6 moves the callback string to 7 and skipHeader to 8,
        /// compared with Subscribe. The two requests share field names but not numbers, so a
        /// payload built for one cannot be read as the other.
        /// </summary>
        [ProtoMember(6)]
        internal RangeDTO[] excludedRanges { get; set; }

        [ProtoMember(7)]
        internal String subscriptionCallback_ProxyStubId { get; set; }

        [ProtoMember(8)]
        internal Boolean skipHeader { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawChainService_SubscribeWithExcludedRanges_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTSubscriptionResultDTO Result { get; set; }
    }

    // IRawChainService.Unsubscribe
    [ProtoContractAttribute]
    internal class IRawChainService_Unsubscribe_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawChainService_Unsubscribe_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    // IRawChainService.Pause
    [ProtoContractAttribute]
    internal class IRawChainService_Pause_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawChainService_Pause_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    // IRawChainService.Resume
    [ProtoContractAttribute]
    internal class IRawChainService_Resume_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawChainService_Resume_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    // IRawChainService.IsPaused
    [ProtoContractAttribute]
    internal class IRawChainService_IsPaused_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawChainService_IsPaused_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        /// <summary>
        /// The response Result is a Boolean. An absent field decodes as false, so a false reply and
        /// a reply missing field 2 look the same to the reader.
        /// </summary>
        [ProtoMember(2)]
        internal Boolean Result { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawChainSubscriptionCallback_OnComplete_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        /// <summary>
        /// Completion carries only the subscription id and no data. Chain contents arrive through
        /// OnUpdate's chainUpdateRecords array.
        /// </summary>
        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawChainSubscriptionCallback_OnUpdate_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal RawChainUpdateRecordDTO[] chainUpdateRecords { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawChainSubscriptionCallback_OnStatus_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        /// <summary>
        /// Unlike the realtime and order-book OnStatus messages, the chain status has no item
        /// string, only the code at tag 3.
        /// </summary>
        [ProtoMember(3)]
        internal Int32 statusCode { get; set; }
    }

    // IRawChainSubscriptionCallback.OnError
    [ProtoContractAttribute]
    internal class IRawChainSubscriptionCallback_OnError_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        /// <summary>
        /// error at tag 3 and errorText at tag 4 travel together in one message, so a receiver gets
        /// both in the same callback.
        /// </summary>
        [ProtoMember(3)]
        internal ChainErrorDTO error { get; set; }

        [ProtoMember(4)]
        internal String errorText { get; set; }
    }
    
    // IRawGenericMessageSubscriptionCallback.OnImage
    [ProtoContractAttribute]
    internal class IRawGenericMessageSubscriptionCallback_OnImage_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal RawRealtimeRecordDTO[] records { get; set; }
    }

    // IRawGenericMessageSubscriptionCallback.OnUpdate
    [ProtoContractAttribute]
    internal class IRawGenericMessageSubscriptionCallback_OnUpdate_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal RawRealtimeRecordDTO[] records { get; set; }
    }

    // IRawGenericMessageSubscriptionCallback.OnStatus
    [ProtoContractAttribute]
    internal class IRawGenericMessageSubscriptionCallback_OnStatus_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        /// <summary>
        /// The generic-message status carries a single RawRealtimeStatusDTO. The realtime Ex status
        /// callback carries an array at the same tag.
        /// </summary>
        [ProtoMember(3)]
        internal RawRealtimeStatusDTO itemStatus { get; set; }
    }

    // IRawGenericMessageSubscriptionCallback.OnGenericMessage
    [ProtoContractAttribute]
    internal class IRawGenericMessageSubscriptionCallback_OnGenericMessage_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal String messageName { get; set; }

        [ProtoMember(4)]
        internal String message { get; set; }
    }

    // IRawGenericMessageSubscriptionCallback.OnGenericMessageError
    [ProtoContractAttribute]
    internal class IRawGenericMessageSubscriptionCallback_OnGenericMessageError_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        /// <summary>
        /// errorCode is a signed Int32 varint, so a negative code costs ten bytes on the wire,
        /// while small positive codes take one or two.
        /// </summary>
        [ProtoMember(3)]
        internal Int32 errorCode { get; set; }

        [ProtoMember(4)]
        internal string errorMessage { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawGenericMessageSubscriptionCallbackEx_OnImage_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal RawRealtimeRecordDTO[] records { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawGenericMessageSubscriptionCallbackEx_OnUpdate_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal RawRealtimeRecordDTO[] records { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawGenericMessageSubscriptionCallbackEx_OnStatus_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal RawRealtimeStatusDTO itemStatus { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawGenericMessageSubscriptionCallbackEx_OnGenericMessage_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        /// <summary>
        /// The Ex variant replaces the non-Ex messageName and message strings at tags 3 and 4 with
        /// a single RawGenericMessageDTO array at tag 3. One callback can therefore deliver several
        /// messages.
        /// </summary>
        [ProtoMember(3)]
        internal RawGenericMessageDTO[] messages { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawGenericMessageSubscriptionCallbackEx_OnGenericMessageError_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        [ProtoMember(2)]
        internal Int32 subscriptionId { get; set; }

        [ProtoMember(3)]
        internal Int32 errorCode { get; set; }

        /// <summary>
        /// Apart from the class name, this error layout matches the non-Ex OnGenericMessageError:
        /// an Int32 code at 3 and a string at 4.
        /// </summary>
        [ProtoMember(4)]
        internal String errorMessage { get; set; }
    }
    #endregion Callback methods Request

    #region TimeSeries methods requests/responses used

    [ProtoContractAttribute]
    internal class IRawTimeSeriesService_SetClientListener_Request
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        /// <summary>
        /// The time-series listener is bound to a client by clientCookie at tag 2, and the callback
        /// string follows at tag 3.
        /// </summary>
        [ProtoMember(2)]
        internal String clientCookie { get; set; }

        [ProtoMember(3)]
        internal String serviceCallback_ProxyStubId { get; set; }
    }

    [ProtoContractAttribute]
    internal class IRawTimeSeriesService_SetClientListener_Response
    {
        [ProtoMember(1)]
        internal UInt32 CallId { get; set; }

        /// <summary>
        /// The time-series response uses TSResultDTO at tag 2, where the realtime and chain
        /// responses use RTResultDTO at the same tag.
        /// </summary>
        [ProtoMember(2)]
        internal TSResultDTO Result { get; set; }
    }

    #endregion TimeSeries methods requests/responses used
}
