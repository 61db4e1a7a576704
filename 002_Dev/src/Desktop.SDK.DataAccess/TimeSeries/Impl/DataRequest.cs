/*
 * Wraps a one-shot time series request around the shared DataRequestBase machinery. Send starts
 * the request at most once per instance, and Cancel may be called at any time. Both hand the work
 * to base methods and only log failures from the returned task, so neither call waits for the
 * outcome.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
	using CyvaVio.Udap.Ipc.Managed.Common;
	using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

	internal class DataRequest : DataRequestBase, ITimeSeriesDataRequest
	{
		private const string MessageRequestAlreadySent = "Request already sent.";

		private static readonly global::Common.Logging.ILog Logger = global::Common.Logging.LogManager.GetCurrentClassLogger();
		private readonly object syncRoot = new object();
		/// <summary>
		/// Set right after SendRequest returns its task, not when that task completes, so a send
		/// that later fails still blocks a second Send.
		/// </summary>
		private volatile bool requestSent;

		/// <summary>
		/// Passes false for the two flags that DataSubscription fills with autoReload and true, and
		/// null for its data-updated callback and watchdog slots.
		/// </summary>
		public DataRequest(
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
			bool correctedData,
			Action<IRequestStatus> statusUpdatedAction,
			Action<DataChunk> dataReceivedAction,
			Action<DataChunk> correctionReceivedAction,
			IInternalTimeSeriesService dataService)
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
				false,
				false,
				correctedData,
				statusUpdatedAction,
				dataReceivedAction,
				correctionReceivedAction,
				null,
				dataService,
				null)
		{
		}

		public ITimeSeriesDataRequest Send()
		{
			// The unlocked check fails fast; it is repeated under the lock so two racing callers
			// cannot both send.
			Ensure.Is<InvalidOperationException>(!this.requestSent, MessageRequestAlreadySent);
			lock (this.syncRoot)
			{
				Ensure.Is<InvalidOperationException>(!this.requestSent, MessageRequestAlreadySent);
				this.SendRequest().Finally(
					ex =>
					{
						Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing Send request."), ex);
					},
					DataAccessTaskScheduler.Instance);
				this.requestSent = true;
			}

			return this;
		}

		public ITimeSeriesDataRequest Cancel()
		{
			this.CancelRequest().Finally(
				ex =>
				{
					Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing Cancel request."), ex);
				},
				DataAccessTaskScheduler.Instance);

			return this;
		}
	}
}
