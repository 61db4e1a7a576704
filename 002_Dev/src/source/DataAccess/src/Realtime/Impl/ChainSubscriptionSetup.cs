/*
 * Fluent builder that collects a chain RIC, feed, header flag and callbacks, then turns them into
 * a ChainSubscription that shares the chain service and watchdog given at construction. Each With
 * and On method stores one value and returns the same builder. The values persist across calls, so
 * one setup can create several subscriptions. CreateAndStart also starts the result.
 */
using System;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
	/// <summary>
	/// Implementation of <see cref="IChainSubscriptionSetup"/>
	/// </summary>
	internal class ChainSubscriptionSetup : IChainSubscriptionSetup
	{
		private readonly IRawChainService chainService;
		private readonly ISubscriptionWatchdog watchdog;

		/// <summary>
		/// Stays null unless OnError is called, and Create does not require it.
		/// </summary>
		private Action<ChainError> currentChainErrorCallback;
		private Action<ChainChunk> currentChainUpdatedCallback;
		private String currentFeed;
		private bool currentIncludeHeader;
		private String currentRic;

		internal ChainSubscriptionSetup(IRawChainService service, ISubscriptionWatchdog wd)
		{
            Ensure.ArgumentNotNull(service, "chainService");
            Ensure.ArgumentNotNull(wd, "watchdog");
			chainService = service;
			watchdog = wd;
		}

		public IChainSubscriptionSetup WithRic(String ric)
		{
		    Ensure.ArgumentNotNull(ric, "ric");
		    currentRic = ric;
		    return this;
		}

		public IChainSubscriptionSetup WithFeed(String feed)
		{
            Ensure.ArgumentNotNull(feed, "feed");
            currentFeed = feed;
            return this;
        }

		/// <summary>
		/// Sets whether the chain building process places an update
		/// notifying the chain header as the first update.
		/// </summary>
		/// <returns>A <see cref="IChainSubscriptionSetup"/> instance.</returns>
		public IChainSubscriptionSetup WithHeader(bool includeHeader)
		{
            currentIncludeHeader = includeHeader;
            return this;
		}

		public IChainSubscriptionSetup OnDataUpdated(Action<ChainChunk> chainUpdatedCallback)
		{
            Ensure.ArgumentNotNull(chainUpdatedCallback, "chainUpdatedCallback");
            currentChainUpdatedCallback = chainUpdatedCallback;
			return this;
		}

		public IChainSubscriptionSetup OnError(Action<ChainError> chainErrorCallback)
		{
		    Ensure.ArgumentNotNull(chainErrorCallback, "chainErrorCallback");
		    currentChainErrorCallback = chainErrorCallback;
		    return this;
		}

		public IChainSubscription Create()
		{
		    // Only the RIC and the update callback are checked here. A missing feed falls back to
		    // "Q", and the header flag (false by default) passes through unchanged, as does the
		    // error callback.
		    Ensure.Is<InvalidOperationException>(currentRic != null, "No RIC provided.");
            Ensure.Is<InvalidOperationException>(currentChainUpdatedCallback != null, "No update callback provided.");
            return new ChainSubscription(chainService, watchdog,
                                         currentRic, currentFeed ?? "Q", currentIncludeHeader,
                                         currentChainUpdatedCallback, currentChainErrorCallback);
		}

		public IChainSubscription CreateAndStart()
		{
		    // Start subscribes only if the new subscription is not already running, then returns
		    // the same instance.
		    return Create().Start();
		}
	}
}
