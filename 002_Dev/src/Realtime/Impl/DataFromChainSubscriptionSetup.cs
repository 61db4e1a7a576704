/*
 * Collects the settings for a subscription to data from a chain through chained With and On calls,
 * each of which stores one value in a field and returns the same instance. These fields are shared
 * state: a later call overwrites an earlier one, and nothing is read until Create. Create checks
 * that a chain RIC is set and that either all fields or a list without null entries was chosen. It
 * then passes everything to a new DataFromChainSubscription, using "Q" when no feed was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
	internal class DataFromChainSubscriptionSetup : IRealtimeDataFromChainSubscriptionSetup
	{
		private readonly IChainService chainService;
		private readonly IRealtimeDataService realtimeService;
		private string currentChainRic;
		private string currentFeed;
		private IEnumerable<string> currentFields;
		/// <summary>
		/// Defaults to true, so a setup that never calls WithFields or WithAllFields requests all
		/// fields and passes Create's field check.
		/// </summary>
		private bool currentIsAllFields = true;
		/// <summary>
		/// Stays at the enum's default value when WithTimeAndDateMode is never called, just as the
		/// header flag stays false without WithHeader.
		/// </summary>
		private TimeAndDateMode currentTimeAndDateMode;
		private bool currentIncludeHeader;

		private Action<IRealtimeUpdateDictionary> currentDataUpdatedCallback;
		private Action<InstrumentStateUpdate> currentStatusUpdatesCallback;
		private Action<DataFromChainError> currentErrorCallback;
		private Action<ChainWithDataChunk> currentChainWithDataUpdateCallback;

		internal DataFromChainSubscriptionSetup(IChainService chainService, IRealtimeDataService realtimeService)
		{
			Ensure.ArgumentNotNullOrEmpty(chainService, "chainService");
			Ensure.ArgumentNotNullOrEmpty(realtimeService, "realtimeService");
			this.chainService = chainService;
			this.realtimeService = realtimeService;
		}
		
		public IRealtimeDataFromChainSubscriptionSetup WithChainRic(string chainRic)
		{
			// Only null is rejected; an empty string is accepted here and also passes Create's
			// check.
			Ensure.ArgumentNotNull(chainRic, "chainRic");
			
			currentChainRic = chainRic;

			return this;
		}
		
		public IRealtimeDataFromChainSubscriptionSetup WithFields(IEnumerable<string> fields)
		{
			Ensure.ArgumentNotNull(fields, "fields");

			// Copies the sequence once, so a lazy source is enumerated a single time and later
			// changes to the caller's collection are not seen.
			var sfields = fields.ToList();

			Ensure.Is<ArgumentException>(sfields.All(f => f != null),
                                "fields contains one or more null values.", "fields");

			currentFields = sfields;
			// Choosing explicit fields clears the all-fields flag; WithAllFields sets it again and
			// drops the stored list.
			currentIsAllFields = false;

			return this;
		}

		public IRealtimeDataFromChainSubscriptionSetup WithFields(string field, params string[] additionalFields)
		{
			Ensure.ArgumentNotNull(field, "field");
			// A null additionalFields array is allowed; only its elements must be non-null.
			Ensure.Is<ArgumentException>(additionalFields == null || additionalFields.All(f => f != null),
								"additionalFields contains one or more null values.", "additionalFields");

			return WithFields(ParameterHelper.ToEnumerable(field, additionalFields));
		}

        public IRealtimeDataFromChainSubscriptionSetup WithField(string field)
        {
            return WithFields(field, new string[0]);
        }

		public IRealtimeDataFromChainSubscriptionSetup WithAllFields()
		{
			currentIsAllFields = true;
			currentFields = null;

			return this;
		}

		
		public IRealtimeDataFromChainSubscriptionSetup WithFeed(string feed)
		{
			// No validation: null makes Create fall back to "Q", while an empty string is kept as
			// is.
			currentFeed = feed;

			return this;
		}

		public IRealtimeDataFromChainSubscriptionSetup WithTimeAndDateMode(TimeAndDateMode timeAndDateMode)
		{
			currentTimeAndDateMode = timeAndDateMode;

			return this;
		}
        public IRealtimeDataFromChainSubscriptionSetup WithHeader(bool includeHeader)
        {
            currentIncludeHeader = includeHeader;

            return this;
        }
		
		public IRealtimeDataFromChainSubscriptionSetup OnDataUpdated(Action<IRealtimeUpdateDictionary> dataUpdatesCallback)
		{
			// Callbacks may be null or never set; they are passed to the subscription as they are,
			// and calling again replaces the previous one.
			currentDataUpdatedCallback = dataUpdatesCallback;

			return this;
		}
		
		public IRealtimeDataFromChainSubscriptionSetup OnStatusUpdated(Action<InstrumentStateUpdate> statusUpdatesCallback)
		{
			currentStatusUpdatesCallback = statusUpdatesCallback;

			return this;
		}

		public IRealtimeDataFromChainSubscriptionSetup OnChainUpdated(Action<ChainWithDataChunk> chainUpdatesCallback)
		{
			currentChainWithDataUpdateCallback = chainUpdatesCallback;

			return this;
		}
		
		public IRealtimeDataFromChainSubscriptionSetup OnError(Action<DataFromChainError> errorCallback)
		{
			currentErrorCallback = errorCallback;

			return this;
		}

		/// <summary>
		/// Fields are not reset afterwards, so each call builds a new subscription from the current
		/// values, and later setter calls affect only later subscriptions.
		/// </summary>
		public IRealtimeDataFromChainSubscription Create()
		{
		    Ensure.Is<InvalidOperationException>(
		        currentChainRic != null,
		        "No chain RIC provided.");

            Ensure.Is<InvalidOperationException>(
                currentIsAllFields || (currentFields != null && currentFields.All(f => f != null)),
                "No field provided.");


			// Argument order matters: includeHeader comes before fields, and the callbacks follow
			// in the order data, status, error, chain.
			return new DataFromChainSubscription(
						chainService, realtimeService, currentChainRic, currentIncludeHeader, currentFields, currentIsAllFields, currentFeed ?? "Q", currentTimeAndDateMode, currentDataUpdatedCallback, currentStatusUpdatesCallback, currentErrorCallback, currentChainWithDataUpdateCallback);
		}

		public IRealtimeDataFromChainSubscription CreateAndStart()
		{
			return Create().Start();
		}
	}
}
