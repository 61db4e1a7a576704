/*
 * Pairs a data service with its state; both start at their None member.
 */
namespace CyvaVio.Eikon.Ipc
{
  public class ServiceStateResult 
  {
    public DataService Service { get; set; }

    public DataServiceState State { get; set; }

    public ServiceStateResult()
    {
      Service = DataService.None;
      State = DataServiceState.None;
    }
  }
}
