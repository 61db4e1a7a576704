/*
 * Describes a time series data request, its defaults and a one-line ToString summary.
 */
using System;

namespace CyvaVio.Eikon.Ipc
{
  public class TSDataRequest
  {
    public string RIC { get; set; }
    public string View { get; set; }

    public TSIntervalType Interval { get; set; }
    public int IntervalLength { get; set; }
    public int NumberOfPoints { get; set; }

    public bool AdjustedPrice { get; set; }
    public TSTimeZone TimeZoneFlag { get; set; }
    public string TimeZone { get; set; }

    public string Feed { get; set; }

    public DateTime From { get; set; }
    public DateTime To { get; set; }

    public bool Subscribe { get; set; }

    public bool IncludeCorrections { get; set; }
    public bool UncorrectedData { get; set; }
    public string[] Facts { get; set; }

    public bool HasNullFromValue { get; set; }
    public bool HasNullToValue { get; set; }

    /// <summary>
    /// Defaults to a daily interval of length 1, adjusted prices and GMT, with no points and all
    /// subscription and correction flags off. From and To are not set, so they stay
    /// DateTime.MinValue, and Facts stays null.
    /// </summary>
    public TSDataRequest()
    {
      RIC = "";
      View = "";
      Interval = TSIntervalType.Daily;
      IntervalLength = 1;
      NumberOfPoints = 0;
      AdjustedPrice = true;
      TimeZoneFlag = TSTimeZone.GMT;
      TimeZone = "";
      Feed = "";
      Subscribe = false;
      IncludeCorrections = false;
      UncorrectedData = false;
      HasNullFromValue = false;
      HasNullToValue = false;
    }
    
    /// <summary>
    /// Lists twelve of the properties and leaves out TimeZone, the correction flags and the HasNull
    /// flags. Facts is formatted as the array object itself, so it shows the array's type name
    /// rather than its items, and nothing when null.
    /// </summary>
    public override string ToString()
    {
      return string.Format("RIC: {0}, View: {1}, Interval: {2}, IntervalLength: {3}, NumberOfPoints: {4}, AdjustedPrice: {5}, TimeZoneFlag: {6}, Feed: {7}, From: {8}, To: {9}, Subscribe: {10}, Facts {11}",
        RIC, View, Interval, IntervalLength, NumberOfPoints, AdjustedPrice, TimeZoneFlag, Feed, From, To, Subscribe, Facts);
    }
  }
}
