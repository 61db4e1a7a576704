/*
 * Holds one HTTP response: the request id, status and body default to empty or zero, while the two
 * extra arrays stay null.
 */
namespace CyvaVio.Eikon.Ipc
{
  public class HttpResponsePayload 
  {
    public string RequestId { get; set; }
    public int HttpStatus { get; set; }
    public string Body { get; set; }
    public string[] AdditionalKeys { get; set; }
    public string[] AdditionalValues { get; set; }

    public HttpResponsePayload()
    {
      RequestId = "";
      HttpStatus = 0;
      Body = "";
    }
  }
}
