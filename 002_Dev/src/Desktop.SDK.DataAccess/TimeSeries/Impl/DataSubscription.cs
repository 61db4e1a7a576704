/*
 * Wraps a restartable time series subscription around DataRequestBase. It passes true for the flag
 * that DataRequest leaves false, and forwards autoReload, the data-updated callback and the
 * watchdog. Start and Stop toggle a volatile running flag using double-checked locking. Start
 * sends only when stopped, Stop cancels only when running, and a repeated call in the same state
 * just returns this. A stopped subscription can be started again, which sends a fresh request.
 * Failures of either task are only logged.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
	using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

	internal class DataSubscription : DataRequestBase, ITimeSeriesDataSubscription
	{
		private static readonly global::Common.Logging.ILog Logger = global::Common.Logging.LogManager.GetCurrentClassLogger();
		private readonly object syncRoot = new object();
		/// <summary>
		/// Flipped as soon as SendRequest or CancelRequest hands back its task, so it tracks what
		/// was asked for, not what the server has done.
		/// </summary>
		private volatile bool running;

		public DataSubscription(
			DateTime? from,
			DateTime? to,
			string ric,
			string view,
			Interval interval,
			int? numberOfPoints,
			TimezoneType timeZone,
			string feed,
			bool adjustedPrice,
			RequestFilter requestFilter,
			IEnumerable<string> fields,
			bool autoReload,
			bool correctedData,
			Action<IRequestStatus> statusUpdatedAction,
			Action<DataChunk> dataReceivedAction,
			Action<DataChunk> correctionReceivedAction,
			Action<IDataUpdate> dataUpdatedAction,
			IInternalTimeSeriesService dataService,
			ISubscriptionWatchdog watchdog)
			: base(
				from,
				to,
				ric,
				view,
				interval,
				numberOfPoints,
				timeZone,
				feed,
				adjustedPrice,
				requestFilter,
				fields,
				autoReload,
				true,
				correctedData,
				statusUpdatedAction,
				dataReceivedAction,
				correctionReceivedAction,
				dataUpdatedAction,
				dataService,
				watchdog)
		{
		}

		public ITimeSeriesDataSubscription Start()
		{
			Logger.Debug(CultureInfo.InvariantCulture, m => m("Start"));
			if (this.running)
			{
				return this;
			}

			lock (this.syncRoot)
			{
				// Re-checked under the lock so two racing Start calls cannot both send.
				if (this.running)
				{
					return this;
				}

				this.SendRequest().Finally(
					ex =>
					{
						Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing Start request."), ex);
					},
					DataAccessTaskScheduler.Instance);
				this.running = true;
			}

			return this;
		}

		public ITimeSeriesDataSubscription Stop()
		{
			Logger.Debug(CultureInfo.InvariantCulture, m => m("Stop"));
			if (!this.running)
			{
				return this;
			}

			lock (this.syncRoot)
			{
				if (!this.running)
				{
					return this;
				}

				this.CancelRequest().Finally(
					ex =>
					{
						Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing Stop request."), ex);
					},
					DataAccessTaskScheduler.Instance);
				this.running = false;
			}

			return this;
		}
	}
}
