/*
 * Asset request by RIC and feed; AssetTypes reads and writes the same int as Types, which starts
 * at zero.
 */
namespace CyvaVio.Eikon.Ipc
{
  public class TSAssetRequest 
  {
    public string RIC { get; set; }
    public string Feed { get; set; }
    public int Types { get; set; }
    public TSAssetType AssetTypes
    {
      get { return (TSAssetType) Types; }
      set { Types = (int) value; }
    }
    public TSAssetRequest()
    {
      RIC = "";
      Feed = "";
      Types = 0;
    }
  }
}
