namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata.Impl
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using global::Common.Logging;
    using Udap.Ipc.Managed.Common;
    using Udap.Ipc.Managed.Common.TaskExtensions;

    /// <summary>
    /// <para>Metadata service allows to access InstrumentMetadata objects for desired RIC.</para>
    /// <para>You can request the following metadata sets:</para>
    /// <list type="bullet">
    /// <item><description>EconomicIndicatorSchedule - scheduled announcement dates for news and indexes whose prices react sharply to announcements</description></item>
    /// <item><description>HolidayData - holidays dates for a specified RIC</description></item>
    /// <item><description>ConversionFactorData - information on conversion factors of the percent of previous, for example, to number of shares, or from minutes or seconds to number of trades</description></item>
    /// </list>
    /// <para>
    /// To get the metadata objects, you should send a request that contains the information on the desired metadata set.
    /// Call the get*(string ric, Action callbackSuccess, Action errorCallback) to get the desired metadata set for the specified RIC.
    /// </para>
    /// <para>Metadata service examples</para>
    /// <code>
    /// <para>IMetadataService metadataService = timeSeriesService.MetadataService; </para>
    /// <para>// Gets Holidays for RIC VOD.L for BackCast Data Repository</para>
    /// <para>IMetadataRequest metadataRequest = metadataService.GetHolidays("VOD.L", records =&gt; </para>
    /// <para>{</para>
    /// <para>Console.Out.WriteLine("Response: {0} holidays", records.Count());</para>
    /// <para>}, error =&gt;</para>
    /// <para>{</para>
    /// <para>Console.Out.WriteLine("Error response: {0}", error);</para>
    /// <para>     });</para>
    /// </code>
    /// </summary>
    internal class MetadataService : IMetadataService
    {
        private readonly IInternalTimeSeriesService dataService;
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Constructs new instance of MetadataService.
        /// </summary>
        /// <param name="dataService">a <see cref="IInternalTimeSeriesService"/> object</param>
        public MetadataService(IInternalTimeSeriesService dataService)
        {
            Ensure.ArgumentNotNull(dataService, "dataService");

            this.dataService = dataService;
        }

        /// <summary>
        /// Returns list of EconomicData objects for provided RIC.
        /// </summary>
        /// <param name="ric">target RIC</param>
        /// <param name="callback">callback handler of successful request</param>
        /// <param name="errorCallback">callback handler of unsuccessful request</param>
        /// <returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetEconomicData(string ric, System.Action<IEnumerable<EconomicData>> callback,
            System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(callback, "callback");

            RicMetadataRequest<EconomicData> request = new RicMetadataRequest<EconomicData>(ric, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetEconomicData request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        ///<summary>
        ///Returns list of Holiday objects for provided RIC.
        ///</summary>
        ///<param name="ric">target RIC</param>
        ///<param name="callback">callback handler of successful request</param>
        ///<param name="errorCallback">callback handler of unsuccessful request</param>
        ///<returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetHolidays(string ric, System.Action<IEnumerable<Holiday>> callback,
            System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(callback, "callback");

            RicMetadataRequest<Holiday> request = new RicMetadataRequest<Holiday>(ric, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetHolidays request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        ///<summary>
        ///Returns list of ConversionFactor objects for provided RIC.
        ///</summary>
        ///<param name="ric">target RIC</param>
        ///<param name="callback">callback handler of successful request</param>
        ///<param name="errorCallback">callback handler of unsuccessful request</param>
        ///<returns><see cref="IMetadataRequest"/> instance</returns>
        public IMetadataRequest GetConversionFactors(string ric, System.Action<IEnumerable<ConversionFactor>> callback,
            System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(callback, "callback");

            RicMetadataRequest<ConversionFactor> request = new RicMetadataRequest<ConversionFactor>(ric, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetConversionFactors request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        /// <summary>
        /// Returns list of EconomicData objects for provided RIC.
        /// </summary>
        /// <param name="ric">target RIC</param>
        /// <param name="feed">feed name</param>
        /// <param name="callback">callback handler of successful request</param>
        /// <param name="errorCallback">callback handler of unsuccessful request</param>
        /// <returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetEconomicData(string ric, string feed, System.Action<IEnumerable<EconomicData>> callback,
            System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(callback, "callback");

            RicMetadataRequest<EconomicData> request = new RicMetadataRequest<EconomicData>(ric, feed, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetEconomicData request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        ///<summary>
        ///Returns list of Holiday objects for provided RIC.
        ///</summary>
        ///<param name="ric">target RIC</param>
        ///<param name="feed">feed name</param>
        ///<param name="callback">callback handler of successful request</param>
        ///<param name="errorCallback">callback handler of unsuccessful request</param>
        ///<returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetHolidays(string ric, string feed, System.Action<IEnumerable<Holiday>> callback,
            System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(callback, "callback");

            RicMetadataRequest<Holiday> request = new RicMetadataRequest<Holiday>(ric, feed, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetHolidays request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        ///<summary>
        ///Returns list of ConversionFactor objects for provided RIC.
        ///</summary>
        ///<param name="ric">target RIC</param>
        ///<param name="feed">feed name</param>
        ///<param name="callback">callback handler of successful request</param>
        ///<param name="errorCallback">callback handler of unsuccessful request</param>
        ///<returns><see cref="IMetadataRequest"/> instance</returns>
        public IMetadataRequest GetConversionFactors(string ric, string feed, System.Action<IEnumerable<ConversionFactor>> callback,
            System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(callback, "callback");

            RicMetadataRequest<ConversionFactor> request = new RicMetadataRequest<ConversionFactor>(ric, feed, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetConversionFactors request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        ///<summary>
        ///Returns list of TradingSession objects for provided RIC.
        ///</summary>
        ///<param name="ric">target RIC</param>
        ///<param name="callback">callback handler of successful request</param>
        ///<param name="errorCallback">callback handler of unsuccessful request</param>
        ///<returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetTradingSessions(string ric, System.Action<IEnumerable<TradingSession>> callback,
            System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(callback, "callback");

            RicMetadataRequest<TradingSession> request = new RicMetadataRequest<TradingSession>(ric, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetTradingSessions request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        ///<summary>
        ///Returns list of TradingSession objects for provided RIC.
        ///</summary>
        ///<param name="ric">target RIC</param>
        ///<param name="feed">feed name</param>
        ///<param name="callback">callback handler of successful request</param>
        ///<param name="errorCallback">callback handler of unsuccessful request</param>
        ///<returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetTradingSessions(string ric, string feed, System.Action<IEnumerable<TradingSession>> callback, System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(callback, "callback");

            RicMetadataRequest<TradingSession> request = new RicMetadataRequest<TradingSession>(ric, feed, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetTradingSessions request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        ///<summary>
        ///Returns list of CommonMetadata objects for provided RIC.
        ///</summary>
        ///<param name="ric">target RIC</param>
        ///<param name="callback">callback handler of successful request</param>
        ///<param name="errorCallback">callback handler of unsuccessful request</param>
        ///<returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetCommonData(string ric, System.Action<CommonMetadata> callback,
            System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(callback, "callback");

            RicMetadataRequest<CommonMetadata> request = new RicMetadataRequest<CommonMetadata>(ric, records => callback(records.First()), errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetCommonData request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        ///<summary>
        ///Returns list of CommonMetadata objects for provided RIC.
        ///</summary>
        ///<param name="ric">target RIC</param>
        ///<param name="feed">feed name</param>
        ///<param name="callback">callback handler of successful request</param>
        ///<param name="errorCallback">callback handler of unsuccessful request</param>
        ///<returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetCommonData(string ric, string feed, System.Action<CommonMetadata> callback, System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNullOrEmpty(ric, "ric");
            Ensure.ArgumentNotNull(callback, "callback");

            RicMetadataRequest<CommonMetadata> request = new RicMetadataRequest<CommonMetadata>(ric, feed, records => callback(records.First()), errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetCommonData request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        /// <summary>
        /// Returns list of Currency objects.
        /// </summary>
        /// <param name="feed">feed name</param>
        /// <param name="callback">callback handler of successful request</param>
        /// <param name="errorCallback">callback handler of unsuccessful request</param>
        /// <returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetCurrencies(string feed, System.Action<IEnumerable<Currency>> callback, System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNull(callback, "callback");

            FeedMetadataRequest<Currency> request = new FeedMetadataRequest<Currency>(feed, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetCurrencies request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        /// <summary>
        /// Returns list of Currency objects.
        /// </summary>
        /// <param name="callback">callback handler of successful request</param>
        /// <param name="errorCallback">callback handler of unsuccessful request</param>
        /// <returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetCurrencies(System.Action<IEnumerable<Currency>> callback, System.Action<TimeSeriesError> errorCallback)
        {
            return GetCurrencies(null, callback, errorCallback);
        }

        /// <summary>
        /// Returns list of Unit objects.
        /// </summary>
        /// <param name="feed">feed name</param>
        /// <param name="callback">callback handler of successful request</param>
        /// <param name="errorCallback">callback handler of unsuccessful request</param>
        /// <returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetUnits(string feed, System.Action<IEnumerable<Unit>> callback, System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNull(callback, "callback");

            FeedMetadataRequest<Unit> request = new FeedMetadataRequest<Unit>(feed, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetUnits request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        /// <summary>
        /// Returns list of Unit objects.
        /// </summary>
        /// <param name="callback">callback handler of successful request</param>
        /// <param name="errorCallback">callback handler of unsuccessful request</param>
        /// <returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetUnits(System.Action<IEnumerable<Unit>> callback, System.Action<TimeSeriesError> errorCallback)
        {
            return GetUnits(null, callback, errorCallback);
        }

        /// <summary>
        /// Returns list of Timezone objects.
        /// </summary>
        /// <param name="feed">feed name</param>
        /// <param name="callback">callback handler of successful request</param>
        /// <param name="errorCallback">callback handler of unsuccessful request</param>
        /// <returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetTimezones(string feed, System.Action<IEnumerable<Timezone>> callback, System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNull(callback, "callback");

            FeedMetadataRequest<Timezone> request = new FeedMetadataRequest<Timezone>(feed, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetTimezones request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        /// <summary>
        /// Returns list of Timezone objects.
        /// </summary>
        /// <param name="callback">callback handler of successful request</param>
        /// <param name="errorCallback">callback handler of unsuccessful request</param>
        /// <returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetTimezones(System.Action<IEnumerable<Timezone>> callback, System.Action<TimeSeriesError> errorCallback)
        {
            return GetTimezones(null, callback, errorCallback);
        }

        /// <summary>
        /// Returns list of Exchange objects.
        /// </summary>
        /// <param name="feed">feed name</param>
        /// <param name="callback">callback handler of successful request</param>
        /// <param name="errorCallback">callback handler of unsuccessful request</param>
        /// <returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetExchanges(string feed, System.Action<IEnumerable<Exchange>> callback, System.Action<TimeSeriesError> errorCallback)
        {
            Ensure.ArgumentNotNull(callback, "callback");

            FeedMetadataRequest<Exchange> request = new FeedMetadataRequest<Exchange>(feed, callback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing GetExchanges request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        /// <summary>
        /// Returns list of Exchange objects.
        /// </summary>
        /// <param name="callback">callback handler of successful request</param>
        /// <param name="errorCallback">callback handler of unsuccessful request</param>
        /// <returns>an instance of <see cref="IMetadataRequest" /> object</returns>
        public IMetadataRequest GetExchanges(System.Action<IEnumerable<Exchange>> callback, System.Action<TimeSeriesError> errorCallback)
        {
            return GetExchanges(null, callback, errorCallback);
        }

        /// <summary>
        /// Provides mechanism to easily and efficiently batch instrumentmetadata requests as well as customising the metadata types and response parsing. 
        /// </summary>
        /// <param name="ric">RIC to request</param>
        /// <param name="feed">feed name</param>
        /// <param name="ricMetadataType">A combination of flags specifying which metadata types to request</param>
        /// <param name="metadataResponseCallback">Called to handle the incoming responses from the request</param>
        /// <param name="errorCallback">Called if there is an error parsing the responses</param>
        /// <returns>request object to hold on, cancel and get the status of uour request</returns>
        public IMetadataRequest BatchInstrumentMetadata(string ric, string feed, InstrumentMetadataTypes ricMetadataType,
            System.Action<IRicMetadataResponse> metadataResponseCallback, System.Action<TimeSeriesError> errorCallback)
        {
            RicMetadataRequest request = new RicMetadataRequest(ric, feed, ricMetadataType, metadataResponseCallback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing BatchInstrumentMetadata request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

        /// <summary>
        /// Provides mechanism to easily and efficiently batch instrumentmetadata requests as well as customising the metadata types and response parsing. 
        /// </summary>
        /// <param name="ric">RIC to request</param>
        /// <param name="metadataType">A combination of flags specifying which metadata types to request</param>
        /// <param name="ricMetadataResponseCallback">Called to handle the incoming responses from the request</param>
        /// <param name="errorCallback">Called if there is an error parsing the responses</param>
        /// <returns>request object to hold on, cancel and get the status of uour request</returns>
        public IMetadataRequest BatchInstrumentMetadata(string ric, InstrumentMetadataTypes metadataType,
            System.Action<IRicMetadataResponse> ricMetadataResponseCallback, System.Action<TimeSeriesError> errorCallback)
        {
            RicMetadataRequest request = new RicMetadataRequest(ric, metadataType, ricMetadataResponseCallback, errorCallback, dataService);

            request.SendRequest().Finally(ex => { Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing BatchInstrumentMetadatas request."), ex); }, DataAccessTaskScheduler.Instance);
            return request;
        }

    }
}
