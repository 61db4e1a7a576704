/*
 * Holds a message and an error flag; the flag starts false and Message stays null.
 */
namespace CyvaVio.Eikon.Ipc
{
  public class SetHttpRequestListenerResult 
  {
    public string Message { get; set; }

    public bool HasError { get; set; }

    public SetHttpRequestListenerResult()
    {
      HasError = false;
    }

  }


}
