namespace CyvaVio.Eikon.Ipc
{
    using System;
	using ProtoBuf;
    using System.Threading.Tasks;
    using CyvaVio.Eikon.Ipc;
    using CyvaVio.Eikon.Ipc.Stubs;
    using CyvaVio.Eikon.Ipc.Proxies;
    using CyvaVio.Eikon.Ipc.Base;
    using ProtoBuf.Meta;

    /// <summary>
    /// Defines the types of State of entire Data Service.
    /// </summary>
    public enum DataServiceState
    {
        /// <summary>
        /// Defines that the Data Service has entered an explicit unknown state.
        /// </summary>
        None,

        /// <summary>
        /// Defines that the Data Service is disabled.
        /// </summary>
        Down,

        /// <summary>
        /// Defines that the Data Service have entered initializing mode where Initial data will be downloaded and loaded. 
        /// </summary>
        Initializing,

        /// <summary>
        /// Defines that the Data Service is up and running where streaming from upstream and data can be queried.
        /// </summary>
        Up,

        /// <summary>
        /// Defines that the Data Service is in closing mode.
        /// This is an optional state a Data Service may be in,for a long time,
        /// occurrence of such state is a function of service only.
        /// </summary>
        Closing,
    }

    [ProtoContract]
    internal enum DataServiceStateDTO
    {
        [ProtoEnum(Name = "DataServiceStateDTO_None", Value = 0)]
        DataServiceStateDTO_None = 0,

        [ProtoEnum(Name = "DataServiceStateDTO_Down", Value = 1)]
        DataServiceStateDTO_Down = 1,

        [ProtoEnum(Name = "DataServiceStateDTO_Initializing", Value = 2)]
        DataServiceStateDTO_Initializing = 2,

        [ProtoEnum(Name = "DataServiceStateDTO_Up", Value = 3)]
        DataServiceStateDTO_Up = 3,

        [ProtoEnum(Name = "DataServiceStateDTO_Closing", Value = 4)]
        DataServiceStateDTO_Closing = 4,
    }

    /// <summary>
    /// Defines the types/enumerations are used to specify the service type
    /// </summary>
    public enum DataService
    {
        /// <summary>
        /// Defines that the service type is dummy one. Each
        /// data service should define its type of service.
        /// </summary>
        None,

        /// <summary>
        /// Defines that the service is realtime service.
        /// </summary>
        Realtime,

        /// <summary>
        /// Defines that the service is Chain service.
        /// </summary>
        Chain,

        /// <summary>
        /// Defines that the service is Timeseries service.
        /// </summary>
        TimeSeries,

        /// <summary>
        /// Defines that the service is the UDF web service (its availability is relayed by UDAP).
        /// </summary>
        Udf,

        /// <summary>
        /// Defines that the service is the EWF web service (its availability is relayed by UDAP).
        /// </summary>
        Ewf,
    }

    [ProtoContract]
    internal enum DataServiceDTO
    {
        [ProtoEnum(Name = "DataServiceDTO_None", Value = 0)]
        DataServiceDTO_None = 0,

        [ProtoEnum(Name = "DataServiceDTO_Realtime", Value = 1)]
        DataServiceDTO_Realtime = 1,

        [ProtoEnum(Name = "DataServiceDTO_Chain", Value = 2)]
        DataServiceDTO_Chain = 2,

        [ProtoEnum(Name = "DataServiceDTO_TimeSeries", Value = 3)]
        DataServiceDTO_TimeSeries = 3,

        [ProtoEnum(Name = "DataServiceDTO_Udf", Value = 4)]
        DataServiceDTO_Udf = 4,

        [ProtoEnum(Name = "DataServiceDTO_Ewf", Value = 5)]
        DataServiceDTO_Ewf = 5,
    }

    /// <summary>
    /// Defines the data models supported over Realtime service.
    /// Specifying these data models in call to Subscription enables the 
    /// specified data model to be in effect over specific subscription. 
    /// </summary>
    public enum DataModel
    {
        /// <summary>
        /// Defines  Pixl marketprice data model over Realtime service
        /// </summary>
        MarketPrice,
        
        /// <summary>
        /// Defines  Pixl marketbyprice data model over Realtime service
        /// </summary>
        MarketByPrice,
        
        /// <summary>
        /// Defines  Pixl marketbyorder data model over Realtime service
        /// </summary>
        MarketByOrder,
        
        /// <summary>
        /// Defines  Pixl marketmaker data model over Realtime service
        /// </summary>
        MarketMaker,

        /// <summary>
        /// Defines Pixl Eikon Generic message data model over Realtime service
        /// </summary>
        EikonGenericMessage,
    }

    [ProtoContract]
    internal enum DataModelDTO
    {
        [ProtoEnum(Name = "DataModelDTO_MarketPrice", Value = 0)]
        DataModelDTO_MarketPrice = 0,

        [ProtoEnum(Name = "DataModelDTO_MarketByPrice", Value = 1)]
        DataModelDTO_MarketByPrice = 1,

        [ProtoEnum(Name = "DataModelDTO_MarketByOrder", Value = 2)]
        DataModelDTO_MarketByOrder = 2,

        [ProtoEnum(Name = "DataModelDTO_MarketMaker", Value = 3)]
        DataModelDTO_MarketMaker = 3,

        [ProtoEnum(Name = "DataModelDTO_EikonGenericMessage", Value = 4)]
        DataModelDTO_EikonGenericMessage = 4,
    }

    /// <summary>
    /// Defines the days of the week.
    /// </summary>
    public enum DayOfWeek
    {
        /// <summary>
        /// Defines Sunday.
        /// </summary>
        Sunday,

        /// <summary>
        /// Defines Monday.
        /// </summary>
        Monday,

        /// <summary>
        /// Defines Tuesday.
        /// </summary>
        Tuesday,

        /// <summary>
        /// Defines Wednesday.
        /// </summary>
        Wednesday,

        /// <summary>
        /// Defines Thursday.
        /// </summary>
        Thursday,

        /// <summary>
        /// Defines Friday.
        /// </summary>
        Friday,

        /// <summary>
        /// Defines Saturday.
        /// </summary>
        Saturday,
    }

    [ProtoContract]
    internal enum DayOfWeekDTO
    {
        [ProtoEnum(Name = "DayOfWeekDTO_Sunday", Value = 0)]
        DayOfWeekDTO_Sunday = 0,

        [ProtoEnum(Name = "DayOfWeekDTO_Monday", Value = 1)]
        DayOfWeekDTO_Monday = 1,

        [ProtoEnum(Name = "DayOfWeekDTO_Tuesday", Value = 2)]
        DayOfWeekDTO_Tuesday = 2,

        [ProtoEnum(Name = "DayOfWeekDTO_Wednesday", Value = 3)]
        DayOfWeekDTO_Wednesday = 3,

        [ProtoEnum(Name = "DayOfWeekDTO_Thursday", Value = 4)]
        DayOfWeekDTO_Thursday = 4,

        [ProtoEnum(Name = "DayOfWeekDTO_Friday", Value = 5)]
        DayOfWeekDTO_Friday = 5,

        [ProtoEnum(Name = "DayOfWeekDTO_Saturday", Value = 6)]
        DayOfWeekDTO_Saturday = 6,
    }

    /// <summary>
    /// Defines raw data service interface.
    /// RawDataService is an entry point to CyvaVio unified data layer.
    /// </summary>
    public interface IRawDataService
    {
        /// <summary>
        /// Provides Raw realtime service that serves marketprice,
        /// marketbyprice,marketbyorder, marketmaker and Eikon Generic message data model.
        /// </summary>
        /// <param name="clientCookie">A native string representing the client cookie. Must not be null, empty, or whitespace only.</param>
        /// <returns>An asynchronously provided value of type IRawRealtimeService. Must not be null.</returns>
        Task<IRawRealtimeService> GetRawRealTimeService(String clientCookie);

        /// <summary>
        /// Provides Raw realtime service that serves marketprice,
        /// marketbyprice,marketbyorder, marketmaker and Eikon Generic message data model.
        /// </summary>
        /// <param name="clientCookie">A native string representing the client cookie. Must not be null, empty, or whitespace only.</param>
        /// <param name="timeout">The timeout to wait for</param>
        /// <returns>An asynchronously provided value of type IRawRealtimeService. Must not be null.</returns>
        Task<IRawRealtimeService> GetRawRealTimeService(String clientCookie, TimeSpan timeout);

        /// <summary>
        /// Provides raw chain service that serves marketprice,
        /// marketbyprice and marketbyorder data model
        /// </summary>
        /// <param name="clientCookie">A native string representing the client cookie. Must not be null, empty, or whitespace only.</param>
        /// <returns>An asynchronously provided value of type IRawChainService. Must not be null.</returns>
        Task<IRawChainService> GetRawChainService(String clientCookie);
        
        /// <summary>
        /// Provides raw chain service that serves marketprice,
        /// marketbyprice and marketbyorder data model
        /// </summary>
        /// <param name="clientCookie">A native string representing the client cookie. Must not be null, empty, or whitespace only.</param>
        /// <param name="timeout">The timeout to wait for</param>
        /// <returns>An asynchronously provided value of type IRawChainService. Must not be null.</returns>
        Task<IRawChainService> GetRawChainService(String clientCookie, TimeSpan timeout);
    }

    /// <summary>
    /// Defines raw generic message subscription callback interface.
    /// </summary>
    public interface IRawGenericMessageSubscriptionCallback
    {
        /// <summary>
        /// Callback function to be invoked when an Image from the upstream is received for the subscription.
        /// </summary>
        /// <param name="subscriptionId">The subscription id</param>
        /// <param name="records">The RawRealtimeRecord array containing records added to the subscription</param>
        void OnImage(int subscriptionId, RawRealtimeRecord[] records);

        /// <summary>
        /// Callback function to be invoked when an update comes for the subscribed item.
        /// </summary> 
        /// <param name="subscriptionId">The subscription id</param>
        /// <param name="records">The RawRealtimeRecord array containing records updated to the subscription</param>
        void OnUpdate(int subscriptionId, RawRealtimeRecord[] records);

        /// <summary>
        /// Callback function to be invoked when requested subscription should not considered as existed any longer (i.e. Will not be served any more).
        /// </summary>
        /// <param name="subscriptionId">The subscription id</param>
        /// <param name="itemStatus">Error associated with callback function invocation.</param>
        void OnStatus(int subscriptionId, RawRealtimeStatus itemStatus);

        /// <summary>
        /// Callback function to be invoked when an Eikon generic message data is received for the subscription.
        /// </summary>
        /// <param name="subscriptionId">The subscription id</param>
        /// <param name="messageName">The message name</param>
        /// <param name="message">The message data</param>
        void OnGenericMessage(int subscriptionId, string messageName, string message);

        /// <summary>
        /// Callback function to be invoked when an error with Eikon generic message data subscription.
        /// </summary>
        /// <param name="subscriptionId">The subscription id</param>
        /// <param name="errorCode">The error code</param>
        /// <param name="errorMessage">The error message</param>
        void OnGenericMessageError(int subscriptionId, int errorCode, string errorMessage);
    }
}
