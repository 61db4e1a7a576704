/*
 * Request for a view list by RIC and feed, both defaulting to empty, with a one-line ToString.
 */
namespace CyvaVio.Eikon.Ipc
{
  public class TSViewListRequest
  {
    public string RIC { get; set; }
    public string Feed { get; set; }

    public TSViewListRequest()
    {
      RIC = "";
      Feed = "";
    }

    public override string ToString()
    {
      return string.Format("RIC: {0}, Feed: {1}",
                           RIC, Feed);
    }
  }
}
