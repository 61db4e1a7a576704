/*
 * Filter on one fact: a filter type plus one value slot each for string, double, int and bool.
 */
namespace CyvaVio.Eikon.Ipc
{
  public class TSTasFilter
  {
    public TasFilterType FilterType { get; set; }
    public string Fact { get; set; }
    public string StringValue { get; set; }
    public double DoubleValue { get; set; }
    public int IntValue { get; set; }
    public bool BoolValue { get; set; }
  }
}
