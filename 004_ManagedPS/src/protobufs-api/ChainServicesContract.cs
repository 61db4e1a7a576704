namespace CyvaVio.Eikon.Ipc
{
    using CyvaVio.Eikon.Ipc.Base;
    using CyvaVio.Eikon.Ipc.Stubs;
    using CyvaVio.Eikon.Ipc.Proxies;
    using System.Threading.Tasks;
    using System;
    using CyvaVio.Eikon.Ipc;
    using ProtoBuf;
    using ProtoBuf.Meta;

    /// <summary>
    /// Defines different error codes that are applicable for chain marketdata services.
    /// </summary>
    public enum ChainError
    {
        /// <summary>
        /// Defines the error code when chain returned is an empty chain.
        /// </summary>
        PIXL_CHAIN_EMPTY,
        
        /// <summary>
        /// Defines the error code when chain returned don't  have EOC static name.
        /// </summary>
        PIXL_CHAIN_END_NOT_FOUND,
       
        /// <summary>
        /// Defines the error code when chain returned don't  have BOC static name.
        /// </summary>
        PIXL_CHAIN_BEGIN_NOT_FOUND,

        /// <summary>
        /// Defines the error code when chain returned is not a chain RIC. It might a non chain ric.
        /// </summary>
        PIXL_CHAIN_NOT_A_CHAIN,

        /// <summary>
        /// Defines me the error code when an error detected by the low level infra of marketdata.
        /// </summary>
        PIXL_CHAIN_ERROR,
  
        /// <summary>
        /// Defines the error code when service discovery fails.
        /// </summary>
        PIXL_CHAIN_NONE,

        /// <summary>
        /// Defines the error code when marketdata system forcefully closes a subscription. 
        /// This error usually occurs when system revokes entitlement for some reason.  
        /// If such error is received the listener should drop its interest of the item. 
        /// </summary>
        PIXL_CHAIN_PREEMPTED,

        /// <summary>
        /// Defines the error code which usually implies that an error arises in the process of translating 
        /// the satellite interface directly into the publish/subscribe interface. 
        /// This should generally not happen and is indicative of a bug in Marketdata system.
        /// </summary>
        PIXL_CHAIN_BAD_LINE,
        
        /// <summary>
        /// Defines the error code which usually implies that the ric requested for is unrecognized.
        /// </summary>
        PIXL_CHAIN_BAD_NAME,

        /// <summary>
        /// Defines the error code which usually implies that Marketdata has run out of the resources.
        /// </summary>
        PIXL_CHAIN_NO_RESOURCES,

        /// <summary>
        /// Defines the error code which usually implies that the listener might not have permissions to view this data.
        /// </summary>
        PIXL_CHAIN_NO_PERMISSION,

        /// <summary>
        /// Defines the error code when Number of subscriptions exceed some hard limit.
        /// </summary>
        PIXL_CHAIN_OPENED_SUBSCRIPTION_LIMIT_EXCEEDED,

        /// <summary>
        /// Defines the error code when contended access is pending. 
        /// Reason might be that access token is not available with client.
        /// </summary>
        PIXL_CHAIN_CONTENDED_ACCESS_PENDING_TOKEN,

        /// <summary>
        /// Defines the error code when client does not have permission to access the contended resource.
        /// </summary>
        PIXL_CHAIN_CONTENDED_ACCESS_NO_PERMISSION,

        /// <summary>
        /// Defines the error code when the contended resource is not available. 
        /// It may be internal server error,request timeout,unable to reach destination, database unavailable etc.
        /// </summary>
        PIXL_CHAIN_CONTENDED_ACCESS_NOT_AVAILABLE,

        /// <summary>
        /// Defines the error code when the last chain ric is invalid or – the last chain does not exists.
        /// </summary>
        PIXL_CHAIN_LAST_CHAIN_RIC_INVALID,
    }

    [ProtoContract]
    internal enum ChainErrorDTO
    {
        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_EMPTY", Value = 0)]
        ChainErrorDTO_PIXL_CHAIN_EMPTY = 0,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_END_NOT_FOUND", Value = 1)]
        ChainErrorDTO_PIXL_CHAIN_END_NOT_FOUND = 1,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_BEGIN_NOT_FOUND", Value = 2)]
        ChainErrorDTO_PIXL_CHAIN_BEGIN_NOT_FOUND = 2,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_NOT_A_CHAIN", Value = 3)]
        ChainErrorDTO_PIXL_CHAIN_NOT_A_CHAIN = 3,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_ERROR", Value = 4)]
        ChainErrorDTO_PIXL_CHAIN_ERROR = 4,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_NONE", Value = 5)]
        ChainErrorDTO_PIXL_CHAIN_NONE = 5,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_PREEMPTED", Value = 6)]
        ChainErrorDTO_PIXL_CHAIN_PREEMPTED = 6,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_BAD_LINE", Value = 7)]
        ChainErrorDTO_PIXL_CHAIN_BAD_LINE = 7,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_BAD_NAME", Value = 8)]
        ChainErrorDTO_PIXL_CHAIN_BAD_NAME = 8,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_NO_RESOURCES", Value = 9)]
        ChainErrorDTO_PIXL_CHAIN_NO_RESOURCES = 9,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_NO_PERMISSION", Value = 10)]
        ChainErrorDTO_PIXL_CHAIN_NO_PERMISSION = 10,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_OPENED_SUBSCRIPTION_LIMIT_EXCEEDED", Value = 11)]
        ChainErrorDTO_PIXL_CHAIN_OPENED_SUBSCRIPTION_LIMIT_EXCEEDED = 11,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_CONTENDED_ACCESS_PENDING_TOKEN", Value = 12)]
        ChainErrorDTO_PIXL_CHAIN_CONTENDED_ACCESS_PENDING_TOKEN = 12,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_CONTENDED_ACCESS_NO_PERMISSION", Value = 13)]
        ChainErrorDTO_PIXL_CHAIN_CONTENDED_ACCESS_NO_PERMISSION = 13,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_CONTENDED_ACCESS_NOT_AVAILABLE", Value = 14)]
        ChainErrorDTO_PIXL_CHAIN_CONTENDED_ACCESS_NOT_AVAILABLE = 14,

        [ProtoEnum(Name = "ChainErrorDTO_PIXL_CHAIN_LAST_CHAIN_RIC_INVALID", Value = 15)]
        ChainErrorDTO_PIXL_CHAIN_LAST_CHAIN_RIC_INVALID = 15,
    }

    /// <summary>
    /// Defines the kinds of change reported for an entry of a chain.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// Defines that the entry was removed from the chain.
        /// </summary>
        Removed,

        /// <summary>
        /// Defines that the entry of the chain was changed.
        /// </summary>
        Changed,

        /// <summary>
        /// Defines that the entry was added to the chain.
        /// </summary>
        Added,
    }

    [ProtoContract]
    internal enum ChangeTypeDTO
    {
        [ProtoEnum(Name = "ChangeTypeDTO_Removed", Value = 0)]
        ChangeTypeDTO_Removed = 0,

        [ProtoEnum(Name = "ChangeTypeDTO_Changed", Value = 1)]
        ChangeTypeDTO_Changed = 1,

        [ProtoEnum(Name = "ChangeTypeDTO_Added", Value = 2)]
        ChangeTypeDTO_Added = 2,
    }

    /// <summary>
    /// Defines the order in which empty entries are ignored and entries are skipped.
    /// </summary>
    public enum FilteringOrderMode
    {
        /// <summary>
        /// Defines that empty entries are ignored first and skipping is applied afterwards.
        /// </summary>
        IGNORE_EMPTY_THEN_SKIP,

        /// <summary>
        /// Defines that skipping is applied first and empty entries are ignored afterwards.
        /// </summary>
        SKIP_THEN_IGNORE_EMPTY,
    }

    [ProtoContract]
    internal enum FilteringOrderModeDTO
    {
        [ProtoEnum(Name = "FilteringOrderModeDTO_IGNORE_EMPTY_THEN_SKIP", Value = 0)]
        FilteringOrderModeDTO_IGNORE_EMPTY_THEN_SKIP = 0,

        [ProtoEnum(Name = "FilteringOrderModeDTO_SKIP_THEN_IGNORE_EMPTY", Value = 1)]
        FilteringOrderModeDTO_SKIP_THEN_IGNORE_EMPTY = 1,
    }

    /// <summary>
    /// Defines raw chain subscription callback interface.
    /// </summary>
    public interface IRawChainSubscriptionCallback
    {
        /// <summary>
        /// Callback function to be invoked when chain subscription complete.
        /// </summary>
        /// <param name="subscriptionId">The subscription id for which the call-back is made.</param>
        void OnComplete(int subscriptionId);

        /// <summary>
        /// Callback function to be invoked when chain get updated.
        /// </summary>      
        /// <param name="chainUpdateRecords">RawChainUpdateRecord containing chainUpdate Records.</param>
        void OnUpdate(int subscriptionId, RawChainUpdateRecord[] chainUpdateRecords);
        
        /// <summary>
        /// Callback function to be invoked when requested subscription not exist any longer.
        /// </summary>
        /// <param name="statusCode">The status code.</param> 
        void OnStatus(int subscriptionId, int statusCode);
        
        /// <summary>
        /// Callback function to be invoked when chain get in error.
        /// <param name="subscriptionId">The subscription id for which the call-back is made.</param>
        /// <param name="error">Error associated with callback function invocation.</param>
        /// <param name="errorText">Error Text associated with call back func inoking.</param>
        /// </summary>
        void OnError(int subscriptionId, ChainError error, string errorText);
    }

    /// <summary>
    /// Defines raw chain service interface
    /// </summary>
    public interface IRawChainService
    {
        /// <summary>
        /// Configures for the Chain service to receive which keeps track of connection, subscription and status of the service
        /// </summary>
        /// <param name="serviceCallback">Callback to be set.This callback could be <see cref="IRawRealtimeServiceCallback">realtimserviceCallback </see>
        /// to indicate the connection, subscription and service status</param>
        /// <returns>The set client Listener result</returns>
        Task<RTResult> SetClientListener(Stubs.IRawRealtimeServiceCallback serviceCallback);
        
        /// <summary>
        /// Configures for the Chain service to receive which keeps track of connection, subscription and status of the service
        /// </summary>
        /// <param name="serviceCallback">Callback to be set.This callback could be <see cref="IRawRealtimeServiceCallback">realtimserviceCallback </see>
        /// to indicate the connection, subscription and service status</param>
        /// <param name="timeout">The timeout to wait for</param>
        /// <returns>The set client Listener result</returns>
        Task<RTResult> SetClientListener(Stubs.IRawRealtimeServiceCallback serviceCallback, TimeSpan timeout);

        /// <summary>
        ///  Configures to remove the client listener for the Chain service
        /// </summary>
        Task RemoveClientListener();

        /// <summary>
        /// Configures to remove the client listener for the Chain service
        /// </summary>
        /// <param name="timeout">The timeout to wait for</param>
        Task RemoveClientListener(TimeSpan timeout);

        /// <summary>
        /// Subscribes for chain to Chain service
        /// </summary>
        /// <param name="chain">Chain name to be subscribed for.</param>
        /// <param name="service">Service from which the chain is to be subscribed.</param>
        /// <param name="mode">Mode in which to subscribe to chain,i.e snaphShot or Realtime.</param>
        /// <param name="requestMode">The chain request mode <see cref="RawChainRequestMode">chain request mode</see> </param>
        /// <param name="subscriptionCallback">The subscription callback to be configured</param>
        /// <param name="skipHeader">Whether to skip header form the chain record.</param>
        /// <returns>The subscription result <see cref="RTSubscriptionResult">subscription result </see> </returns>
        Task<RTSubscriptionResult> Subscribe(string chain, string service, OpenMode mode, RawChainRequestMode requestMode,
                                            Stubs.IRawChainSubscriptionCallback subscriptionCallback, bool skipHeader);
        
        /// <summary>
        /// Subscribes for chain to Chain service
        /// </summary>
        /// <param name="chain">Chain name to be subscribed for.</param>
        /// <param name="service">Service from which the chain is to be subscribed.</param>
        /// <param name="mode">Mode in which to subscribe to chain,i.e snaphShot or Realtime.</param>
        /// <param name="requestMode">The chain request mode <see cref="RawChainRequestMode">chain request mode</see> </param>
        /// <param name="subscriptionCallback">The subscription callback to be configured</param>
        /// <param name="skipHeader">Whether to skip header form the chain record.</param>
        /// <param name="timeout">The timeout to wait for</param>
        /// <returns>The subscription result <see cref="RTSubscriptionResult">subscription result </see> </returns>
        Task<RTSubscriptionResult> Subscribe(string chain, string service, OpenMode mode, RawChainRequestMode requestMode,
                                           Stubs.IRawChainSubscriptionCallback subscriptionCallback, bool skipHeader, TimeSpan timeout);
        
        /// <summary>
        ///  Subscribes for chain to Chain service.
        ///  chainservice will not return ric's if they fall in excludedrange
        /// </summary>
        /// <param name="chain">Chain name to be subscribed for.</param>
        /// <param name="service">Service from which the chain is to be subscribed.</param>
        /// <param name="mode">Mode in which to subscribe to chain,i.e snaphShot or Realtime.</param>
        /// <param name="requestMode">The chain request mode <see cref="RawChainRequestMode">chain request mode</see> </param>
        /// <param name="subscriptionCallback">The subscription callback to be configured</param>
        /// <param name="skipHeader">Whether to skip header form the chain record.</param>
        /// <param name="excludedRanges">The ranges that need to be exclude</param>
        /// <returns>The subscription result <see cref="RTSubscriptionResult">subscription result </see> </returns>
        Task<RTSubscriptionResult> SubscribeWithExcludedRanges(string chain, string service, OpenMode mode, RawChainRequestMode requestMode,
                                            Range[] excludedRanges, Stubs.IRawChainSubscriptionCallback subscriptionCallback, bool skipHeader);
        
        /// <summary>
        /// Subscribes for chain to Chain service.
        /// chainservice will not return ric's if they fall in excludedrange
        /// </summary>
        /// <param name="chain">Chain name to be subscribed for.</param>
        /// <param name="service">Service from which the chain is to be subscribed.</param>
        /// <param name="mode">Mode in which to subscribe to chain,i.e snaphShot or Realtime.</param>
        /// <param name="requestMode">The chain request mode <see cref="RawChainRequestMode">chain request mode</see> </param>
        /// <param name="subscriptionCallback">The subscription callback to be configured</param>
        /// <param name="skipHeader">Whether to skip header form the chain record.</param>
        /// <param name="excludedRanges">The ranges that need to be exclude</param>
        /// <param name="timeout">The timeout to wait for</param>
        /// <returns>The subscription result <see cref="RTSubscriptionResult">subscription result </see> </returns>
        Task<RTSubscriptionResult> SubscribeWithExcludedRanges(string chain, string service, OpenMode mode, RawChainRequestMode requestMode,
                                        Range[] excludedRanges, Stubs.IRawChainSubscriptionCallback subscriptionCallback, bool skipHeader, TimeSpan timeout);
        
        /// <summary>
        /// Unsubscribe the chain subscription.
        /// </summary>
        /// <param name="subscriptionId">Subscription id for the item being removed.</param>
        /// <returns>The unsubscribe result <see cref="RTResult">realtime result </see> </returns>
        Task<RTResult> Unsubscribe(int subscriptionId);
        
        /// <summary>
        /// Unsubscribe the chain subscription.
        /// </summary>
        /// <param name="subscriptionId">Subscription id for the item being removed.</param>
        /// <param name="timeout">The timeout to wait for</param>
        /// <returns>The unsubscribe result <see cref="RTResult">realtime result </see> </returns>
        Task<RTResult> Unsubscribe(int subscriptionId, TimeSpan timeout);

        /// <summary>
        ///  Pauses the chain subscription request.
        /// </summary>
        /// <param name="subscriptionId">The subscriptionId to pause</param>
        /// <returns>The pause result <see cref="RTResult">realtime result </see> </returns>
        Task<RTResult> Pause(int subscriptionId);
        
        /// <summary>
        /// Pauses the chain subscription request.
        /// </summary>
        /// <param name="subscriptionId">The subscriptionId to pause</param>
        /// <param name="timeout">The timeout to wait for</param>
        /// <returns>The pause result <see cref="RTResult">realtime result </see> </returns>
        Task<RTResult> Pause(int subscriptionId, TimeSpan timeout);
        
        /// <summary>
        /// Resume the paused chain subscription request.
        /// </summary>
        /// <param name="subscriptionId">The subscriptionId to resume.</param>
        /// <returns>The resume result <see cref="RTResult">realtime result </see> </returns>
        Task<RTResult> Resume(int subscriptionId);
        
        /// <summary>
        /// Resume the paused chain subscription request.
        /// </summary>
        /// <param name="subscriptionId">The subscriptionId to resume.</param>
        /// <param name="timeout">The timeout to wait for</param>
        /// <returns>The resume result <see cref="RTResult">realtime result </see> </returns>
        Task<RTResult> Resume(int subscriptionId, TimeSpan timeout);

        /// <summary>
        /// Verifies whether the chain subscription is paused or not.
        /// </summary>
        /// <param name="subscriptionId">The subscriptionId to verify </param>
        /// <returns>Whether the chain subscription is paused or not.</returns>
        Task<bool> IsPaused(int subscriptionId);
        
        /// <summary>
        /// Verifies whether the chain subscription is paused or not.
        /// </summary>
        /// <param name="subscriptionId">The subscriptionId to verify </param>
        /// <param name="timeout">The timeout to wait for</param>
        /// <returns>Whether the chain subscription is paused or not.</returns>
        Task<bool> IsPaused(int subscriptionId, TimeSpan timeout);
    }
}
