/*
 * Holds an immutable status for one RIC, built from either a state or an error. These come in
 * either native form or from the IPC layer's TS types through extension conversions. Each
 * constructor sets exactly one of State and Error and leaves the other at its enum default.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
	using System.Diagnostics;
	using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
	using CyvaVio.Eikon.Ipc;

	[DebuggerDisplay("{State} {Error}")]
	internal class RequestStatus : IRequestStatus
	{
		public RequestStatus(RequestErrorType requestErrorType, string ric)
		{
			this.Error = requestErrorType;
			this.Ric = ric;
		}

		public RequestStatus(RequestState state, string ric)
		{
			this.State = state;
			this.Ric = ric;
		}

		public RequestStatus(TSErrorType errorType, string ric)
		{
			this.Error = errorType.ToRequestError();
			this.Ric = ric;
		}

		public RequestStatus(TSRequestStatus status, string ric)
		{
			this.State = status.ToRequestState();
			this.Ric = ric;
		}

		public RequestState State { get; private set; }

		public RequestErrorType Error { get; private set; }

		public string Ric { get; private set; }
	}
}
