namespace CyvaVio.Eikon.Ipc
{
    /// <summary>
    /// 
    ///             This class allows applications to record information related to a single asset for a single view within the cache. 
    ///             
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    internal class TSViewListRecordDTO
    {

        /// <summary>
        /// Defines flags that may be applied for all the record fields in a cache item. Bit set to 1 indicates that the coressponding field is modified. Bit set to 0 indicates that the corresponding field is not modified.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(1)]
        internal int Flags { get; set; }

        /// <summary>
        /// Defines a long description for the current cache item.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(2)]
        internal string ViewLongDesc { get; set; }

        /// <summary>
        /// Defines a unique name for the current cache item.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(3)]
        internal string ViewName { get; set; }

        /// <summary>
        /// Defines a short description for the current cache item.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(4)]
        internal string ViewShortDesc { get; set; }

        /// <summary>
        /// Defines the interval type for the current cache item.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(5)]
        internal TSIntervalTypeDTO IntervalType { get; set; }

        /// <summary>
        /// Defines the total number of intervals for the current cache item.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(6)]
        internal int IntervalLength { get; set; }

        /// <summary>
        /// Defines the first available fact time.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(7)]
        internal System.DateTime FactStartTime { get; set; }

        /// <summary>
        /// Defines the last available fact time.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(8)]
        internal System.DateTime FactEndTime { get; set; }

        /// <summary>
        /// Defines a description of the fact.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(9)]
        internal string FactDescription { get; set; }

        /// <summary>
        /// Defines a unique name of the fact.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(10)]
        internal string FactName { get; set; }

        /// <summary>
        /// Defines the scaled display format for the fact.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(11)]
        internal TSUnitFormatDTO FactScaledDisplayedUnitsFormat { get; set; }

        /// <summary>
        /// Defines the number of decimal places in the scaled display format.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(12)]
        internal int FactScaledDisplayedUnitsDecimal { get; set; }

        /// <summary>
        /// Defines the number of fraction places in the scaled display format.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(13)]
        internal int FactScaledDisplayedUnitsFraction { get; set; }

        /// <summary>
        /// Defines the unscaled display format for the fact.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(14)]
        internal TSUnitFormatDTO FactUnscaledDisplayedUnitsFormat { get; set; }

        /// <summary>
        /// Defines the number of decimal places in the unscaled display format.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(15)]
        internal int FactUnscaledDisplayedUnitsDecimal { get; set; }

        /// <summary>
        /// Defines the number of fraction places in the unscaled display format.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(16)]
        internal int FactUnscaledDisplayedUnitsFraction { get; set; }

        /// <summary>
        /// Defines the data type for the current fact. Data Points touse this type rather than the valuetype enumeration, although they will usually be the same
        /// </summary> 
        [global::ProtoBuf.ProtoMember(17)]
        internal TSDataTypeDTO FactType { get; set; }

        /// <summary>
        /// Defines the value type for the current fact.
        /// Value types are related directly to data types  
        /// </summary> 
        [global::ProtoBuf.ProtoMember(18)]
        internal TSValueTypeDTO FactValueType { get; set; }

        /// <summary>
        /// Defines the resulting scaling factor to be applied to the fact value.
        /// A value of 0 means the scaled and the unscaled values are identical.
        /// If ScalingFactor is not 0 then scaled display format should be used for the UI.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(19)]
        internal double FactScalingFactor { get; set; }

        internal TSViewListRecord ConvertToAPIObject()
        {
            return new TSViewListRecord {Flags = this.Flags, ViewLongDesc = this.ViewLongDesc, ViewName = this.ViewName, ViewShortDesc = this.ViewShortDesc, IntervalType = (TSIntervalType)(int)this.IntervalType, IntervalLength = this.IntervalLength, FactStartTime = this.FactStartTime, FactEndTime = this.FactEndTime, FactDescription = this.FactDescription, FactName = this.FactName, FactScaledDisplayedUnitsFormat = (TSUnitFormat)(int)this.FactScaledDisplayedUnitsFormat, FactScaledDisplayedUnitsDecimal = this.FactScaledDisplayedUnitsDecimal, FactScaledDisplayedUnitsFraction = this.FactScaledDisplayedUnitsFraction, FactUnscaledDisplayedUnitsFormat = (TSUnitFormat)(int)this.FactUnscaledDisplayedUnitsFormat, FactUnscaledDisplayedUnitsDecimal = this.FactUnscaledDisplayedUnitsDecimal, FactUnscaledDisplayedUnitsFraction = this.FactUnscaledDisplayedUnitsFraction, FactType = (TSDataType)(int)this.FactType, FactValueType = (TSValueType)(int)this.FactValueType, FactScalingFactor = this.FactScalingFactor};
        }

        internal static TSViewListRecordDTO CreateDTOObjectFromAPIObject(TSViewListRecord toBeCopied)
        {
            return new TSViewListRecordDTO {Flags = toBeCopied.Flags, ViewLongDesc = toBeCopied.ViewLongDesc, ViewName = toBeCopied.ViewName, ViewShortDesc = toBeCopied.ViewShortDesc, IntervalType = (TSIntervalTypeDTO)(int)toBeCopied.IntervalType, IntervalLength = toBeCopied.IntervalLength, FactStartTime = toBeCopied.FactStartTime, FactEndTime = toBeCopied.FactEndTime, FactDescription = toBeCopied.FactDescription, FactName = toBeCopied.FactName, FactScaledDisplayedUnitsFormat = (TSUnitFormatDTO)(int)toBeCopied.FactScaledDisplayedUnitsFormat, FactScaledDisplayedUnitsDecimal = toBeCopied.FactScaledDisplayedUnitsDecimal, FactScaledDisplayedUnitsFraction = toBeCopied.FactScaledDisplayedUnitsFraction, FactUnscaledDisplayedUnitsFormat = (TSUnitFormatDTO)(int)toBeCopied.FactUnscaledDisplayedUnitsFormat, FactUnscaledDisplayedUnitsDecimal = toBeCopied.FactUnscaledDisplayedUnitsDecimal, FactUnscaledDisplayedUnitsFraction = toBeCopied.FactUnscaledDisplayedUnitsFraction, FactType = (TSDataTypeDTO)(int)toBeCopied.FactType, FactValueType = (TSValueTypeDTO)(int)toBeCopied.FactValueType, FactScalingFactor = toBeCopied.FactScalingFactor};
        }
    }

    /// <summary>
    /// 
    ///             This class allows applications to record information related to a single trading session within an asset's schedule. 
    ///             
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    internal class TSAssetTradingSessionRecordDTO
    {

        /// <summary>
        /// Defines the time zone for all the times defined for the current trading session, or an empty string if times are UTC. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(1)]
        internal string TimeZone { get; set; }

        /// <summary>
        /// Defines the name for the trading session, or an empty string if the name is not defined. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(2)]
        internal string PhaseName { get; set; }

        /// <summary>
        /// Defines the date range for the start of the trading session, or default value if the Session will always be available. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(3)]
        internal System.DateTime FromDate { get; set; }

        /// <summary>
        /// Defines the date range for the end of the trading session, or default value if the Session will always be available. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(4)]
        internal System.DateTime ToDate { get; set; }

        /// <summary>
        /// Defines the starting day of the trading session, or the same day as its termination day if the Session will always be available. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(5)]
        internal DayOfWeekDTO FromDay { get; set; }

        /// <summary>
        /// Defines the terminating day of the trading session, or the same day as its starting day if the Session will always be available. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(6)]
        internal DayOfWeekDTO ToDay { get; set; }

        /// <summary>
        /// Defines the starting time of the trading session in UTC, or arbitrary value if the Session will always be available 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(7)]
        internal System.DateTime FromTime { get; set; }

        /// <summary>
        /// Defines the terminating time of the trading session in UTC, or arbitrary value if the Session will always be available. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(8)]
        internal System.DateTime ToTime { get; set; }

        /// <summary>
        /// Defines trading session as a regular or special session. The flag is used to access a special session if it is available. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(9)]
        internal bool IsSpecialTradingDay { get; set; }

        internal TSAssetTradingSessionRecord ConvertToAPIObject()
        {
            return new TSAssetTradingSessionRecord {TimeZone = this.TimeZone, PhaseName = this.PhaseName, FromDate = this.FromDate, ToDate = this.ToDate, FromDay = (DayOfWeek)(int)this.FromDay, ToDay = (DayOfWeek)(int)this.ToDay, FromTime = this.FromTime, ToTime = this.ToTime, IsSpecialTradingDay = this.IsSpecialTradingDay};
        }

        internal static TSAssetTradingSessionRecordDTO CreateDTOObjectFromAPIObject(TSAssetTradingSessionRecord toBeCopied)
        {
            return new TSAssetTradingSessionRecordDTO {TimeZone = toBeCopied.TimeZone, PhaseName = toBeCopied.PhaseName, FromDate = toBeCopied.FromDate, ToDate = toBeCopied.ToDate, FromDay = (DayOfWeekDTO)(int)toBeCopied.FromDay, ToDay = (DayOfWeekDTO)(int)toBeCopied.ToDay, FromTime = toBeCopied.FromTime, ToTime = toBeCopied.ToTime, IsSpecialTradingDay = toBeCopied.IsSpecialTradingDay};
        }
    }

    /// <summary>
    /// 
    ///             This class allows applications to record information related to a single holiday within an asset's schedule. 
    ///             
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    internal class TSAssetHolidayRecordDTO
    {

        /// <summary>
        /// Defines the start time of the holiday with the date value. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(1)]
        internal System.DateTime Start { get; set; }

        /// <summary>
        /// Defines the end time of the holiday with the date value. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(2)]
        internal System.DateTime End { get; set; }

        /// <summary>
        /// Defines the field to indicate if the holiday is as whole day or not. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(3)]
        internal bool IsWholeDay { get; set; }

        /// <summary>
        /// Defines the holiday type in an enumeration type. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(4)]
        internal TSHolidayTypeDTO Type { get; set; }

        internal TSAssetHolidayRecord ConvertToAPIObject()
        {
            return new TSAssetHolidayRecord {Start = this.Start, End = this.End, IsWholeDay = this.IsWholeDay, Type = (TSHolidayType)(int)this.Type};
        }

        internal static TSAssetHolidayRecordDTO CreateDTOObjectFromAPIObject(TSAssetHolidayRecord toBeCopied)
        {
            return new TSAssetHolidayRecordDTO {Start = toBeCopied.Start, End = toBeCopied.End, IsWholeDay = toBeCopied.IsWholeDay, Type = (TSHolidayTypeDTO)(int)toBeCopied.Type};
        }
    }

    /// <summary>
    /// 
    ///             This class allows applications to record information related to a single asset qualifier within the cache. 
    ///             
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    internal class TSAssetQualifierRecordDTO
    {

        /// <summary>
        /// Defines a unique numeric ID for the current asset qualifier. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(1)]
        internal int QualifierId { get; set; }

        /// <summary>
        /// Defines a unique alphanumeric short code for the current asset qualifier.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(2)]
        internal string ShortCode { get; set; }

        /// <summary>
        /// Defines a description for the current asset qualifier. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(3)]
        internal string Description { get; set; }

        /// <summary>
        /// Defines whether a trade should be included in the OHLC calculation in TRTH for the current asset qualifier.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(4)]
        internal int Action { get; set; }

        /// <summary>
        /// Defines whether a trade should be included in the standard-VWAP in TRTH for the current asset qualifier.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(5)]
        internal int StandardVWap { get; set; }

        /// <summary>
        /// Defines whether a trade should be included in the orderbook-VWAP in TRTH for the current asset qualifier. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(6)]
        internal int OrderBookVWap { get; set; }

        internal TSAssetQualifierRecord ConvertToAPIObject()
        {
            return new TSAssetQualifierRecord {QualifierId = this.QualifierId, ShortCode = this.ShortCode, Description = this.Description, Action = this.Action, StandardVWap = this.StandardVWap, OrderBookVWap = this.OrderBookVWap};
        }

        internal static TSAssetQualifierRecordDTO CreateDTOObjectFromAPIObject(TSAssetQualifierRecord toBeCopied)
        {
            return new TSAssetQualifierRecordDTO {QualifierId = toBeCopied.QualifierId, ShortCode = toBeCopied.ShortCode, Description = toBeCopied.Description, Action = toBeCopied.Action, StandardVWap = toBeCopied.StandardVWap, OrderBookVWap = toBeCopied.OrderBookVWap};
        }
    }

    /// <summary>
    /// 
    ///             This class allows applications to record information related to a single Economic Data Release within an asset's schedule. 
    ///             
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    internal class TSAssetEconDataRecordDTO
    {

        /// <summary>
        /// Defines the base year. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(1)]
        internal int BaseYear { get; set; }

        /// <summary>
        /// Defines the Consolidation. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(2)]
        internal TSAssetEconDataConsolidationDTO Consolidation { get; set; }

        /// <summary>
        /// Defines the Periodicity. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(3)]
        internal TSAssetEconDataPeriodicityDTO Period { get; set; }

        /// <summary>
        /// Defines the IsAgencyPreliminary. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(4)]
        internal bool IsAgencyPreliminary { get; set; }

        /// <summary>
        /// Defines the AgencyName. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(5)]
        internal string AgencyName { get; set; }

        /// <summary>
        /// Defines the AgencyPreliminaryId. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(6)]
        internal int AgencyPreliminaryId { get; set; }

        internal TSAssetEconDataRecord ConvertToAPIObject()
        {
            return new TSAssetEconDataRecord {BaseYear = this.BaseYear, Consolidation = (TSAssetEconDataConsolidation)(int)this.Consolidation, Period = (TSAssetEconDataPeriodicity)(int)this.Period, IsAgencyPreliminary = this.IsAgencyPreliminary, AgencyName = this.AgencyName, AgencyPreliminaryId = this.AgencyPreliminaryId};
        }

        internal static TSAssetEconDataRecordDTO CreateDTOObjectFromAPIObject(TSAssetEconDataRecord toBeCopied)
        {
            return new TSAssetEconDataRecordDTO {BaseYear = toBeCopied.BaseYear, Consolidation = (TSAssetEconDataConsolidationDTO)(int)toBeCopied.Consolidation, Period = (TSAssetEconDataPeriodicityDTO)(int)toBeCopied.Period, IsAgencyPreliminary = toBeCopied.IsAgencyPreliminary, AgencyName = toBeCopied.AgencyName, AgencyPreliminaryId = toBeCopied.AgencyPreliminaryId};
        }
    }

    /// <summary>
    /// 
    ///             This class allows applications to record information related to a single conversion within an asset's schedule. 
    ///             
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    internal class TSAssetConversionRecordDTO
    {

        /// <summary>
        /// Defines the destination type for the current asset conversion. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(1)]
        internal int DestinationType { get; set; }

        /// <summary>
        /// Defines the source type for the current asset conversion. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(2)]
        internal int SourceType { get; set; }

        /// <summary>
        /// Defines the conversion factor for the current asset conversion. 
        /// </summary> 
        [global::ProtoBuf.ProtoMember(3)]
        internal double Factor { get; set; }

        internal TSAssetConversionRecord ConvertToAPIObject()
        {
            return new TSAssetConversionRecord {DestinationType = this.DestinationType, SourceType = this.SourceType, Factor = this.Factor};
        }

        internal static TSAssetConversionRecordDTO CreateDTOObjectFromAPIObject(TSAssetConversionRecord toBeCopied)
        {
            return new TSAssetConversionRecordDTO {DestinationType = toBeCopied.DestinationType, SourceType = toBeCopied.SourceType, Factor = toBeCopied.Factor};
        }
    }

    /// <summary>
    /// 
    ///             This class allows applications to define an instance of a feed which is afeed implementation for live datasource.
    ///             
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    internal class TSFeedRecordDTO
    {

        /// <summary>
        /// Defines flags that may be applied for all the record fields in a cache item. Bit set to 1 indicates that the coressponding field is modified. Bit set to 0 indicates that the corresponding field is not modified.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(1)]
        internal int Flags { get; set; }

        /// <summary>
        /// Defines a unique nameof the feed.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(2)]
        internal string Name { get; set; }

        /// <summary>
        /// Defines a unique name of the source id that is feed associated with
        /// </summary> 
        [global::ProtoBuf.ProtoMember(3)]
        internal string SourceId { get; set; }

        /// <summary>
        /// Defines whether the state of the current feed.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(4)]
        internal bool State { get; set; }

        internal TSFeedRecord ConvertToAPIObject()
        {
            return new TSFeedRecord {Flags = this.Flags, Name = this.Name, SourceId = this.SourceId, State = this.State};
        }

        internal static TSFeedRecordDTO CreateDTOObjectFromAPIObject(TSFeedRecord toBeCopied)
        {
            return new TSFeedRecordDTO {Flags = toBeCopied.Flags, Name = toBeCopied.Name, SourceId = toBeCopied.SourceId, State = toBeCopied.State};
        }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class HttpRequestPayloadDTO
    {

        /// <summary>
        /// This field contains the unique identifier of the HTTP request.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(1)]
        internal string RequestId { get; set; }

        /// <summary>
        /// This field contains the HTTP REST service name
        /// </summary> 
        [global::ProtoBuf.ProtoMember(2)]
        internal HttpServiceDTO Service { get; set; }

        /// <summary>
        /// This field contains the request query string of the HTTP request
        /// </summary> 
        [global::ProtoBuf.ProtoMember(3)]
        internal string QueryString { get; set; }

        /// <summary>
        /// This field contains the body of the HTTP request
        /// </summary> 
        [global::ProtoBuf.ProtoMember(4)]
        internal string Body { get; set; }

        /// <summary>
        /// Additional parameter keys of the HTTP request
        /// </summary> 
        [global::ProtoBuf.ProtoMember(5)]
        internal string[] AdditionalKeys { get; set; }

        /// <summary>
        /// Additional parameter values of the HTTP request
        /// </summary> 
        [global::ProtoBuf.ProtoMember(6)]
        internal string[] AdditionalValues { get; set; }

        internal HttpRequestPayload ConvertToAPIObject()
        {
            return new HttpRequestPayload {RequestId = this.RequestId, Service = (HttpService)(int)this.Service, QueryString = this.QueryString, Body = this.Body, AdditionalKeys = this.AdditionalKeys, AdditionalValues = this.AdditionalValues};
        }

        internal static HttpRequestPayloadDTO CreateDTOObjectFromAPIObject(HttpRequestPayload toBeCopied)
        {
            return new HttpRequestPayloadDTO {RequestId = toBeCopied.RequestId, Service = (HttpServiceDTO)(int)toBeCopied.Service, QueryString = toBeCopied.QueryString, Body = toBeCopied.Body, AdditionalKeys = toBeCopied.AdditionalKeys, AdditionalValues = toBeCopied.AdditionalValues};
        }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class AddClientResultDTO
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal string Cookie { get; set; }
        [global::ProtoBuf.ProtoMember(2)]
        internal UdapServiceStateDTO State { get; set; }

        /// <summary>
        /// This field contains the error message that may return if the connection to the UDAP service was unsuccessful. It is an empty string when the connection is succeeded.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(3)]
        internal string ErrorMessage { get; set; }

        /// <summary>
        /// This field contains the version the UDAP .NET API is initially connected to.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(4)]
        internal int ServiceVersionMajor { get; set; }

        /// <summary>
        /// This field contains the version the UDAP .NET API is initially connected to.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(5)]
        internal int ServiceVersionMinor { get; set; }

        /// <summary>
        /// This field contains the version the UDAP .NET API is initially connected to.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(6)]
        internal int ServiceVersionBuild { get; set; }

        /// <summary>
        /// Major version of the Native service UDAP .NET API is connected to
        /// </summary> 
        [global::ProtoBuf.ProtoMember(7)]
        internal int NativeServiceVersionMajor { get; set; }

        /// <summary>
        /// Minor version of the Native service UDAP .NET API is connected to
        /// </summary> 
        [global::ProtoBuf.ProtoMember(8)]
        internal int NativeServiceVersionMinor { get; set; }

        /// <summary>
        /// Patch version of the Native service UDAP .NET API is connected to
        /// </summary> 
        [global::ProtoBuf.ProtoMember(9)]
        internal int NativeServiceVersionBuild { get; set; }

        internal AddClientResult ConvertToAPIObject()
        {
            return new AddClientResult {Cookie = this.Cookie, State = (UdapServiceState)(int)this.State, ErrorMessage = this.ErrorMessage, ServiceVersionMajor = this.ServiceVersionMajor, ServiceVersionMinor = this.ServiceVersionMinor, ServiceVersionBuild = this.ServiceVersionBuild, NativeServiceVersionMajor = this.NativeServiceVersionMajor, NativeServiceVersionMinor = this.NativeServiceVersionMinor, NativeServiceVersionBuild = this.NativeServiceVersionBuild};
        }

        internal static AddClientResultDTO CreateDTOObjectFromAPIObject(AddClientResult toBeCopied)
        {
            return new AddClientResultDTO {Cookie = toBeCopied.Cookie, State = (UdapServiceStateDTO)(int)toBeCopied.State, ErrorMessage = toBeCopied.ErrorMessage, ServiceVersionMajor = toBeCopied.ServiceVersionMajor, ServiceVersionMinor = toBeCopied.ServiceVersionMinor, ServiceVersionBuild = toBeCopied.ServiceVersionBuild, NativeServiceVersionMajor = toBeCopied.NativeServiceVersionMajor, NativeServiceVersionMinor = toBeCopied.NativeServiceVersionMinor, NativeServiceVersionBuild = toBeCopied.NativeServiceVersionBuild};
        }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class ServiceStateResultDTO
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal DataServiceDTO Service { get; set; }
        [global::ProtoBuf.ProtoMember(2)]
        internal DataServiceStateDTO State { get; set; }

        internal ServiceStateResult ConvertToAPIObject()
        {
            return new ServiceStateResult {Service = (DataService)(int)this.Service, State = (DataServiceState)(int)this.State};
        }

        internal static ServiceStateResultDTO CreateDTOObjectFromAPIObject(ServiceStateResult toBeCopied)
        {
            return new ServiceStateResultDTO {Service = (DataServiceDTO)(int)toBeCopied.Service, State = (DataServiceStateDTO)(int)toBeCopied.State};
        }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class SetHttpRequestListenerResultDTO
    {

        /// <summary>
        /// This field contains any message for registering HTTP request call back
        /// </summary> 
        [global::ProtoBuf.ProtoMember(1)]
        internal string Message { get; set; }

        /// <summary>
        /// This field returns as true when error happens or false when it is not.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(2)]
        internal bool HasError { get; set; }

        internal SetHttpRequestListenerResult ConvertToAPIObject()
        {
            return new SetHttpRequestListenerResult {Message = this.Message, HasError = this.HasError};
        }

        internal static SetHttpRequestListenerResultDTO CreateDTOObjectFromAPIObject(SetHttpRequestListenerResult toBeCopied)
        {
            return new SetHttpRequestListenerResultDTO {Message = toBeCopied.Message, HasError = toBeCopied.HasError};
        }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class HttpResponsePayloadDTO
    {

        /// <summary>
        /// This field contains the unique identifier of the HTTP request that sends the response.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(1)]
        internal string RequestId { get; set; }

        /// <summary>
        /// This field contains the http status code of the response.
        /// </summary> 
        [global::ProtoBuf.ProtoMember(2)]
        internal int HttpStatus { get; set; }

        /// <summary>
        /// This field contains the content of the response
        /// </summary> 
        [global::ProtoBuf.ProtoMember(3)]
        internal string Body { get; set; }

        /// <summary>
        /// Additional parameter keys of the HTTP request
        /// </summary> 
        [global::ProtoBuf.ProtoMember(4)]
        internal string[] AdditionalKeys { get; set; }

        /// <summary>
        /// Additional parameter values of the HTTP request
        /// </summary> 
        [global::ProtoBuf.ProtoMember(5)]
        internal string[] AdditionalValues { get; set; }

        internal HttpResponsePayload ConvertToAPIObject()
        {
            return new HttpResponsePayload {RequestId = this.RequestId, HttpStatus = this.HttpStatus, Body = this.Body, AdditionalKeys = this.AdditionalKeys, AdditionalValues = this.AdditionalValues};
        }

        internal static HttpResponsePayloadDTO CreateDTOObjectFromAPIObject(HttpResponsePayload toBeCopied)
        {
            return new HttpResponsePayloadDTO {RequestId = toBeCopied.RequestId, HttpStatus = toBeCopied.HttpStatus, Body = toBeCopied.Body, AdditionalKeys = toBeCopied.AdditionalKeys, AdditionalValues = toBeCopied.AdditionalValues};
        }
    }
}
namespace CyvaVio.Eikon.Ipc
{
    [global::ProtoBuf.ProtoContract()]
    internal class BaseDTO
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_SetClientListener_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal string serviceCallback_ProxyStubId { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_SetClientListener_Response
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_RemoveClientListener_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_Subscribe_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal RawRealtimeRequestDTO subscriptionRequest { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        internal string subscriptionCallback_ProxyStubId { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_Subscribe_Response
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal RTSubscriptionResultDTO Result { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_SubscribeEx_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal RawRealtimeRequestDTO subscriptionRequest { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        internal string subscriptionCallbackEx_ProxyStubId { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_SubscribeEx_Response
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal RTSubscriptionResultDTO Result { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_Unsubscribe_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal int subscriptionId { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_Unsubscribe_Response
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_Pause_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal int subscriptionId { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_Pause_Response
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_Resume_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal int subscriptionId { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_Resume_Response
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_IsPaused_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal int subscriptionId { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_IsPaused_Response
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal bool Result { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_AddFieldNames_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal int subscriptionId { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        internal string[] fieldName { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_AddFieldNames_Response
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_RemoveFieldNames_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal int subscriptionId { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        internal string[] fieldName { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_RemoveFieldNames_Response
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal RTResultDTO Result { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    internal class IRawRealtimeService_AddItems_Request
    {
        [global::ProtoBuf.ProtoMember(1)]
        internal uint CallId { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        internal int subscriptionId { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        internal string[] item { get; set; }
    }
}
