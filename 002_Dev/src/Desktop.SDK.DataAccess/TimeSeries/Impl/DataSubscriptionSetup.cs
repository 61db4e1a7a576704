/*
 * Gathers subscription settings in DataRequestSetupBase, plus an optional data-updated callback,
 * and builds DataSubscription instances from them. Unlike the request setup, it requires a
 * watchdog. Each Create returns a new, stopped subscription, and CreateAndStart starts it
 * immediately.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
	using System;
	using CyvaVio.Udap.Ipc.Managed.Common;

	internal class DataSubscriptionSetup : DataRequestSetupBase<ITimeSeriesDataSubscriptionSetup>, ITimeSeriesDataSubscriptionSetup
	{
		/// <summary>
		/// Stays null unless OnDataUpdated is called, and is passed to the subscription as it is.
		/// </summary>
		private Action<IDataUpdate> dataUpdatedAction;

		public DataSubscriptionSetup(IInternalTimeSeriesService dataService, ISubscriptionWatchdog watchdog)
			: base(dataService, watchdog)
		{
			// Checked after the base constructor has already received the watchdog, so null is
			// rejected only at this point.
			Ensure.ArgumentNotNull(watchdog, "watchdog");
		}

		public ITimeSeriesDataSubscriptionSetup OnDataUpdated(Action<IDataUpdate> dataUpdatedCallback)
		{
			Ensure.ArgumentNotNull(dataUpdatedCallback, "dataUpdatedCallback");

			this.dataUpdatedAction = dataUpdatedCallback;
			return this;
		}

		public ITimeSeriesDataSubscription Create()
		{
			Ensure.Is<InvalidOperationException>(this.Ric != null, "No RIC provided.");

			return new DataSubscription(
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
				this.AutoReload,
				this.CorrectedData,
				this.StatusUpdatedAction,
				this.DataReceivedAction,
				this.CorrectionReceivedAction,
				this.dataUpdatedAction,
				this.DataService,
				this.SubscriptionWatchdog);
		}

		public ITimeSeriesDataSubscription CreateAndStart()
		{
			return this.Create().Start();
		}
	}
}
