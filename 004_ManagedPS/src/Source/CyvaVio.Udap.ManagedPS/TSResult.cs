/*
 * Error result with a shared NoError value and a message factory; ToString joins type and code,
 * e.g. "[Other0] text".
 */
namespace CyvaVio.Eikon.Ipc
{
  public class TSResult
  {
    public ErrorType ErrorType { get; set; }
    public int ErrorCode { get; set; }
    public string Message { get; set; }

    public static readonly TSResult NoError = new TSResult
        { ErrorType = ErrorType.NoError, ErrorCode = 0, Message = null };
    

    /// <summary>
    /// args is null only when null is passed explicitly. A plain call like CreateFromError("x")
    /// gets an empty array, so format still goes through string.Format and must be valid format
    /// text.
    /// </summary>
    public static TSResult CreateFromError(string format, params object[] args)
    {
      return new TSResult { ErrorType = ErrorType.Other, 
        Message = args == null ? format : string.Format(format, args)};
    }

    public override string ToString()
    {
      return string.Format("[{0}{1}] {2}", ErrorType, ErrorCode, Message);
    }
  }
  
}
