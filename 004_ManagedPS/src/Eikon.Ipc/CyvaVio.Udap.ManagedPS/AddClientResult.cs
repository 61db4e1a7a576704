/*
 * Result of adding a client: a cookie, a UdapServiceState, an error message and two three-part
 * version numbers.
 */
namespace CyvaVio.Eikon.Ipc
{
  public class AddClientResult 
  {
    public string Cookie { get; set; }

    public UdapServiceState State { get; set; }
    public string ErrorMessage { get; set; }

    public int ServiceVersionMajor { get; set; }
    public int ServiceVersionMinor { get; set; }
    public int ServiceVersionBuild { get; set; }
    public int NativeServiceVersionMajor { get; set; }
    public int NativeServiceVersionMinor { get; set; }
    public int NativeServiceVersionBuild { get; set; }

    /// <summary>
    /// Starts State at None, ErrorMessage empty and every version part at zero; Cookie is not set
    /// and stays null.
    /// </summary>
    public AddClientResult()
    {
      State = UdapServiceState.None;
      ErrorMessage = "";
      ServiceVersionMajor = 0;
      ServiceVersionMinor = 0;
      ServiceVersionBuild = 0;
      NativeServiceVersionMajor = 0;
      NativeServiceVersionMinor = 0;
      NativeServiceVersionBuild = 0;
    }
  }
}
