/*
 * Holds one HTTP request: id, service, query string, body and two extra string arrays.
 */
namespace CyvaVio.Eikon.Ipc
{
  public class HttpRequestPayload 
  {
    public string RequestId { get; set; }
    public HttpService Service { get; set; }
    public string QueryString { get; set; }
    public string Body { get; set; }
    public string[] AdditionalKeys { get; set; }
    public string[] AdditionalValues { get; set; }

    /// <summary>
    /// Strings start empty and Service at None; AdditionalKeys and AdditionalValues stay null until
    /// assigned.
    /// </summary>
    public HttpRequestPayload()
    {
      RequestId = "";
      Service = HttpService.None;
      QueryString = "";
      Body = "";
    }
  }
}
