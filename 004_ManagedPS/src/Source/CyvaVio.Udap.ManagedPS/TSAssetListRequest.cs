/*
 * Request for an asset list by type and feed, defaulting to None and an empty feed.
 */
using System;

namespace CyvaVio.Eikon.Ipc
{
  public class TSAssetListRequest
  {
    public TSAssetListRequestType Type { get; set; }
    public string Feed { get; set; }
    public TSAssetListRequest()
    {
      Type = TSAssetListRequestType.None;
      Feed = "";
    }
  }
}
