/*
 * Defines plain records for asset details (data, currency, unit, time zone and exchange) and a
 * TSDataRecord whose values arrive as four pairs of parallel arrays, one pair per value type.
 * TSDataRecord.ToDictionary flattens those pairs into one name-to-value map, so callers can look
 * fields up by name whatever their type.
 */
using System;

namespace CyvaVio.Eikon.Ipc {
// ------------------------------------------------------

public class TSAssetDataRecord
  {
    public string Feed { get; set; }
    public string LongName { get; set; }
    public int RecType { get; set; }
    public string Notes { get; set; }
    public string Exchange { get; set; }
    public string Currency { get; set; }
    public string TimeZone { get; set; }
    public int Unit { get; set; }

    public DateTime Maturity { get; set; }
    public DateTime Expiry { get; set; }
    public int BondType { get; set; }
    public TSInstrumentType InstrumentType { get; set; }
    public TSMarketType MarketType { get; set; }

    public string LocalName { get; set; }
    public int LanguageId { get; set; }
    public int TradingUnitDecimal { get; set; }
    public int TradingUnitFraction { get; set; }
    public TSUnitFormat TradingUnitFormat { get; set; }
    public string RicName { get; set; }

  }

// ------------------------------------------------------

public class TSAssetCurrencyRecord
  {
    public string BaseCurrency { get; set; }
    public int BaseRelationFraction { get; set; }
    public int BaseRelationMultiple { get; set; }
    public TSAssetCurrencyBaseRelationType BaseRelationType { get; set; }
    public bool IsPrimary { get; set; }
    public bool IsQuoted { get; set; }
    public string LongName { get; set; }
    public string Ric { get; set; }
    public string ShortName { get; set; }

  }

// ------------------------------------------------------

public class TSAssetUnitRecord
  {
    public int UnitType { get; set; }
    public TSAssetUnitCategory Category { get; set; }
    public string LongName { get; set; }
    public string ShortName { get; set; }
    public int BaseType { get; set; }
    public double Conversion { get; set; }
  }

// ------------------------------------------------------

public class TSAssetTimezoneRecord
  {
    public string ShortName { get; set; }
    public string LongName { get; set; }
    public int GmtOffset { get; set; }
    public bool HasSummerTime { get; set; }
    public int SummerOffset { get; set; }
    public DateTime SummerStart { get; set; }
    public DateTime SummerEnd { get; set; }

  }

// ------------------------------------------------------

public class TSAssetExchangeRecord
  {
    public string LongName { get; set; }
    public string ShortName { get; set; }
    public string Suffix { get; set; }

  }

// ------------------------------------------------------

public class TSDataRecord
  {
    public string[] TimeFields { get; set; }
    public DateTime[] TimeValues { get; set; }

    public string[] StringFields { get; set; }
    public string[] StringValues { get; set; }

    public string[] DoubleFields { get; set; }
    public double[] DoubleValues { get; set; }

    public string[] IntegerFields { get; set; }
    public int[] IntegerValues { get; set; }

    /// <summary>
    /// Walks the double, time, integer and string pairs in that order, adding each name with the
    /// value at the same index; a null name array skips its pair. Each value array must be non-null
    /// and at least as long as its names, or the lookup throws. Example: DoubleFields {"F1"},
    /// DoubleValues {2.5}, IntegerFields {"F2"}, IntegerValues {7} gives {"F1": 2.5 as a boxed
    /// double, "F2": 7 as a boxed int}.
    /// </summary>
    public System.Collections.Generic.IDictionary<string, object> ToDictionary()
    {
      var map = new System.Collections.Generic.Dictionary<string, object>();
                if (DoubleFields != null)
                {
        for(int i = 0; i < DoubleFields.Length; i++)
        {
          // Add is used rather than the indexer, so a name repeated within or across the four
          // pairs throws ArgumentException instead of overwriting; a null name throws too.
          map.Add(DoubleFields[i], DoubleValues[i]);
        }
      }
            if (TimeFields != null)
      {
        for(int i = 0; i < TimeFields.Length; i++)
        {
          map.Add(TimeFields[i], TimeValues[i]);
        }
      }
            if (IntegerFields != null)
      {
        for(int i = 0; i < IntegerFields.Length; i++)
        {
          map.Add(IntegerFields[i], IntegerValues[i]);
        }
      }
            if (StringFields != null)
      {
        for(int i = 0; i < StringFields.Length; i++)
        {
          map.Add(StringFields[i], StringValues[i]);
        }
      }
      // Values come back boxed as object, so callers must cast each one to the element type of the
      // array it came from.
      return map;
    }

  }
}
