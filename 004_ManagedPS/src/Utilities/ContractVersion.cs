using System;

namespace CyvaVio.Eikon.Ipc
{
/// <summary>
/// Used to ensure contract expectations are managed between UDAP and the CSharp and
/// potentially VB .NET Replacements.
/// </summary>
public static class ContractVersion 
{
  public static Version Current
  {
    get
    {
      return new Version(2,5,0,0);
    }
  }

}

} // CyvaVio.Eikon.Ipc
