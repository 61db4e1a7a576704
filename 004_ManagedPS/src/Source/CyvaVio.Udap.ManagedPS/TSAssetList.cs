/*
 * Holds plain records for view lists, trading sessions, holidays, qualifiers, economic data,
 * conversions and feeds. Two of the records keep raw bit flags in an int Flags property and expose
 * them through a read-only enum cast, and the trading session record can clone itself. No record
 * checks its values; each is filled by whoever builds it.
 */
using System;

namespace CyvaVio.Eikon.Ipc
{
// ------------------------------------------------------

public class TSViewListRecord
  {
    public int Flags { get; set; }
    public string ViewLongDesc { get; set; }
    public string ViewName { get; set; }
    public string ViewShortDesc { get; set; }
    public TSIntervalType IntervalType { get; set; }
    public int IntervalLength { get; set; }

    public DateTime FactStartTime { get; set; }
    public DateTime FactEndTime { get; set; }
    public string FactDescription { get; set; }
    public string FactName { get; set; }

    public TSUnitFormat FactScaledDisplayedUnitsFormat { get; set; }
    public int FactScaledDisplayedUnitsDecimal { get; set; }
    public int FactScaledDisplayedUnitsFraction { get; set; }

    public TSUnitFormat FactUnscaledDisplayedUnitsFormat { get; set; }
    public int FactUnscaledDisplayedUnitsDecimal { get; set; }
    public int FactUnscaledDisplayedUnitsFraction { get; set; }

    public TSDataType FactType { get; set; }
    public TSValueType FactValueType { get; set; }
    public double FactScalingFactor { get; set; }
    /// <summary>
    /// Recomputed from Flags on every read by a plain cast, so it has no storage of its own and
    /// cannot be set. Bits with no TSViewFlags member still come through in the value.
    /// </summary>
    public TSViewFlags ViewFlags
    {
      get { return (TSViewFlags) Flags; }
    }

  }

// ------------------------------------------------------

public class TSAssetTradingSessionRecord
  {
    public string TimeZone { get; set; }
    public string PhaseName { get; set; }
    public DateTime FromDate { get; set; }
    public DateTime ToDate { get; set; }
    public DayOfWeek FromDay { get; set; }
    public DayOfWeek ToDay { get; set; }
    public DateTime FromTime { get; set; }
    public DateTime ToTime { get; set; }
    public bool IsSpecialTradingDay { get; set; }

    /// <summary>
    /// Returns a new record with all nine properties copied. Every property is a string, DateTime,
    /// DayOfWeek or bool, so the copy shares no mutable state and later changes to either record
    /// leave the other alone. A property added to the class is not copied unless it is added here
    /// too.
    /// </summary>
    public TSAssetTradingSessionRecord Copy()
    {
      return new TSAssetTradingSessionRecord
                   {
                       TimeZone = this.TimeZone,
                       PhaseName = this.PhaseName,
                       FromDate = this.FromDate,
                       ToDate = this.ToDate,
                       FromDay = this.FromDay,
                       ToDay = this.ToDay,
                       FromTime = this.FromTime,
                       ToTime = this.ToTime,
                       IsSpecialTradingDay = this.IsSpecialTradingDay
                   };
    }
  }

// ------------------------------------------------------

public class TSAssetHolidayRecord
  {
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
    public bool IsWholeDay { get; set; }
    public TSHolidayType Type { get; set; }

  }

// ------------------------------------------------------

public class TSAssetQualifierRecord
  {
    public int QualifierId { get; set; }
    public string ShortCode { get; set; }
    public string Description { get; set; }
    public int Action { get; set; }
    public int StandardVWap { get; set; }
    public int OrderBookVWap { get; set; }
  }

// ------------------------------------------------------

public class TSAssetEconDataRecord
  {
    public int BaseYear { get; set; }
    public TSAssetEconDataConsolidation Consolidation { get; set; }
    public TSAssetEconDataPeriodicity Period { get; set; }
    public bool IsAgencyPreliminary { get; set; }
    public string AgencyName { get; set; }
    public int AgencyPreliminaryId { get; set; }

  }

// ------------------------------------------------------

public class TSAssetConversionRecord
  {
    public int DestinationType { get; set; }
    public int SourceType { get; set; }
    public double Factor { get; set; }

  }

// ------------------------------------------------------

public class TSFeedRecord
  {
    /// <summary>
    /// Raw flag bits; FeedFlags is the typed view of this same number.
    /// </summary>
    public int Flags { get; set; }
    public string Name { get; set; }
    public string SourceId { get; set; }
    public bool State { get; set; }

    /// <summary>
    /// Like ViewFlags, this is a read-only cast of Flags, so changing Flags changes what it
    /// returns; for example, Flags = 3 reads back as the TSFeedFlags value 3.
    /// </summary>
    public TSFeedFlags FeedFlags
    {
      get { return (TSFeedFlags) Flags; }
    }
  }

} // CyvaVio.Eikon.Ipc
