/*
 * Error carrying a RequestErrorType and a message, adding nothing to the generic Error base.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
	using CyvaVio.Desktop.SDK.DataAccess.Common;

	public class TimeSeriesError : Error<RequestErrorType>
	{
		public TimeSeriesError(RequestErrorType type, string message)
			: base(type, message)
		{
		}
	}
}
