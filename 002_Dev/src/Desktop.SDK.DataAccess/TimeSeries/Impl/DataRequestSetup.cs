/*
 * Builds DataRequest instances, with no watchdog, from the settings gathered in
 * DataRequestSetupBase. Each Create call returns a new, unsent request; CreateAndSend also sends
 * it, and throws if no RIC was set.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
	using System;
	using CyvaVio.Udap.Ipc.Managed.Common;

	internal class DataRequestSetup : DataRequestSetupBase<ITimeSeriesDataRequestSetup>, ITimeSeriesDataRequestSetup
	{
		public DataRequestSetup(IInternalTimeSeriesService dataService)
			: base(dataService, null)
		{
		}

		public ITimeSeriesDataRequest Create()
		{
			// Only null is rejected, so an empty RIC still passes.
			Ensure.Is<InvalidOperationException>(this.Ric != null, "No RIC provided.");

			return new DataRequest(
				this.FromDate,
				this.ToDate,
				this.Ric,
				this.View,
				this.Interval,
				this.NumberOfPoints,
				this.TimeZone,
				this.Feed,
				this.AdjustedPrice,
				this.RequestFilter,
				this.Fields,
				this.CorrectedData,
				this.StatusUpdatedAction,
				this.DataReceivedAction,
				this.CorrectionReceivedAction,
				this.DataService);
		}

		public ITimeSeriesDataRequest CreateAndSend()
		{
			return this.Create().Send();
		}
	}
}
