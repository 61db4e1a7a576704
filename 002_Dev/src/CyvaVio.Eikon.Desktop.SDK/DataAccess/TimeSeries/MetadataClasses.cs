using System;
using System.Collections.Generic;
using TRTime = System.DateTime;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    public enum UnitCategory
    {
        None,
        Volume,
        Weight,
        Length,
        Energy,
        CubicMDay,
        Index,
        Time,
        Percent,
        Unit
    }

    public enum CurrencyRelationType
    {
        None,
        Fraction,
        Multiple,
        Variable
    }

    /// <summary>
    /// Provides a type of holiday
    /// </summary>
    public enum HolidayType
    {
        /// <summary>
        /// Holiday type is not available for this holiday
        /// </summary>
        None,

        /// <summary>
        /// A holiday which is defined by user
        /// </summary>
        User,

        /// <summary>
        /// A holiday which is defined by vendor
        /// </summary>
        Feed
    }

    [Flags]
    internal enum FeedMetadataTypes
    {
        None = 0,
        Currency = 1 << 0,
        Timezone = 1 << 1,
        Unit = 1 << 2,
        Exchange = 1 << 3
    }

    [Flags]
    public enum InstrumentMetadataTypes
    {
        None = 0,
        Common = 1 << 0,
        TradingSession = 1 << 1,
        ConversionFactor = 1 << 2,
        Economic = 1 << 3,
        Holiday = 1 << 4
    }

    public interface IRicMetadataResponse
    {
        IEnumerable<TradingSession> TradingSessions { get; set; }

        IEnumerable<CommonMetadata> CommonMetadata { get; set; }

        IEnumerable<EconomicData> EconomicData { get; set; }

        IEnumerable<ConversionFactor> ConversionFactors { get; set; }

        IEnumerable<Holiday> Holidays { get; set; }
    }

    public interface IFeedMetadataResponse
    {
        IEnumerable<Currency> Currencies { get; set; }

        IEnumerable<Exchange> Exchanges { get; set; }

        IEnumerable<Timezone> Timezones { get; set; }

        IEnumerable<Unit> Units { get; set; }
    }

    public interface IMetadataRequest : IDisposable
    {
        /// <summary>
        /// All response callbacks will be cease immediately after the method is invoked. 
        /// </summary>
        IMetadataRequest Cancel();
    }
}
