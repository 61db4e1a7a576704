// STAND-IN for the desktop application's chain service (one per client, exported through "RawDataService"):
// the constituents of the chains of desktop-data.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.Logging;
using CyvaVio.Eikon.Ipc;
using Newtonsoft.Json.Linq;

namespace DesktopStandIn
{
    /// <summary>
    /// The stand-in's <see cref="CyvaVio.Eikon.Ipc.Stubs.IRawChainService"/> for one client.
    /// </summary>
    public class ChainService : CyvaVio.Eikon.Ipc.Stubs.IRawChainService, IDisposable
    {
        #region Nested types

        private sealed class Subscription
        {
            public string Chain;
            public IRawChainSubscriptionCallback Callback;
            public bool Paused;
        }

        #endregion

        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private static int lastSubscriptionId;

        private readonly object sync = new object();
        private readonly Dictionary<int, Subscription> subscriptions = new Dictionary<int, Subscription>();
        private readonly CallbackQueue callbacks;
        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the chain service of one client.
        /// </summary>
        /// <param name="clientCookie">The client cookie (names the callback thread).</param>
        public ChainService(string clientCookie)
        {
            callbacks = new CallbackQueue("Chain " + clientCookie);
        }

        #endregion

        #region IRawChainService

        /// <summary>Accepts the listener (chains send no service status).</summary>
        public RTResult SetClientListener(IRawRealtimeServiceCallback serviceCallback)
        {
            return new RTResult { IsError = false };
        }

        /// <summary>Nothing to forget.</summary>
        public void RemoveClientListener()
        {
        }

        /// <summary>Opens a chain: its constituents (OnUpdate, Added) then OnComplete, or OnError.</summary>
        public RTSubscriptionResult Subscribe(string chain, string service, OpenMode mode, RawChainRequestMode requestMode,
            IRawChainSubscriptionCallback subscriptionCallback, bool skipHeader)
        {
            var id = Interlocked.Increment(ref lastSubscriptionId);
            lock (sync)
            {
                if (disposed)
                    return new RTSubscriptionResult { IsError = true, Message = "The client is gone." };
                subscriptions[id] = new Subscription { Chain = chain, Callback = subscriptionCallback };
            }

            var links = Links(chain, skipHeader);
            Logger.Debug(m => m("Chain subscription {0}: {1}, {2} links.", id, chain, links == null ? "not a chain" : links.Count.ToString()));

            callbacks.Post(() =>
            {
                lock (sync)
                    if (!subscriptions.ContainsKey(id))
                        return;
                if (links == null)
                {
                    subscriptionCallback.OnError(id, ChainError.PIXL_CHAIN_NOT_A_CHAIN, chain + " is not a chain.");
                }
                else if (links.Count == 0)
                {
                    subscriptionCallback.OnError(id, ChainError.PIXL_CHAIN_EMPTY, chain + " is empty.");
                }
                else
                {
                    subscriptionCallback.OnUpdate(id, links.Select((link, position) =>
                        new RawChainUpdateRecord { Link = link, Position = position, ChangeReason = ChangeType.Added }).ToArray());
                    subscriptionCallback.OnComplete(id);
                }
            });
            return new RTSubscriptionResult { SubscriptionId = id, IsError = false };
        }

        /// <summary>Not served by the stand-in (the SDK opens chains through Subscribe).</summary>
        public RTSubscriptionResult SubscribeWithExcludedRanges(string chain, string service, OpenMode mode, RawChainRequestMode requestMode,
            CyvaVio.Eikon.Ipc.Range[] excludedRanges, IRawChainSubscriptionCallback subscriptionCallback, bool skipHeader)
        {
            return new RTSubscriptionResult { IsError = true, Message = "Excluded ranges are not served by the desktop stand-in." };
        }

        /// <summary>Closes a chain subscription.</summary>
        public RTResult Unsubscribe(int subscriptionId)
        {
            lock (sync)
                return Result(subscriptions.Remove(subscriptionId), subscriptionId);
        }

        /// <summary>Pauses a chain subscription.</summary>
        public RTResult Pause(int subscriptionId)
        {
            return SetPaused(subscriptionId, true);
        }

        /// <summary>Resumes a chain subscription.</summary>
        public RTResult Resume(int subscriptionId)
        {
            return SetPaused(subscriptionId, false);
        }

        /// <summary>True when the chain subscription is paused.</summary>
        public bool IsPaused(int subscriptionId)
        {
            Subscription subscription;
            lock (sync)
                return subscriptions.TryGetValue(subscriptionId, out subscription) && subscription.Paused;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Changes a chain as the desktop's chains change: the changes (then OnComplete) go to its running subscriptions.
        /// </summary>
        /// <param name="chain">The chain RIC.</param>
        /// <param name="changes">The added, removed or changed links.</param>
        public void ChangeChain(string chain, params RawChainUpdateRecord[] changes)
        {
            lock (sync)
                foreach (var subscription in subscriptions.Where(s => !s.Value.Paused && string.Equals(s.Value.Chain, chain, StringComparison.OrdinalIgnoreCase)).ToList())
                    callbacks.Post(() =>
                    {
                        subscription.Value.Callback.OnUpdate(subscription.Key, changes);
                        subscription.Value.Callback.OnComplete(subscription.Key);
                    });
        }

        /// <summary>
        /// Drops every chain subscription and stops the callback worker.
        /// </summary>
        public void Dispose()
        {
            lock (sync)
            {
                disposed = true;
                subscriptions.Clear();
            }
            callbacks.Dispose();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The links of a chain of the data file, the header first unless skipped; null when it is no chain.
        /// </summary>
        private static List<string> Links(string chain, bool skipHeader)
        {
            var chains = (JObject)DesktopData.Root["chains"];
            var property = chain == null ? null
                : chains.Properties().FirstOrDefault(p => string.Equals(p.Name, chain, StringComparison.OrdinalIgnoreCase));
            if (property == null)
                return null;

            var links = property.Value.Select(l => (string)l).ToList();
            var headers = DesktopData.Root["chainHeaders"] as JObject;
            var header = headers == null ? null : (string)headers[property.Name];
            if (!skipHeader && header != null && links.Count > 0)
                links.Insert(0, header);
            return links;
        }

        private RTResult SetPaused(int subscriptionId, bool paused)
        {
            lock (sync)
            {
                Subscription subscription;
                if (!subscriptions.TryGetValue(subscriptionId, out subscription))
                    return Result(false, subscriptionId);
                subscription.Paused = paused;
                return Result(true, subscriptionId);
            }
        }

        private static RTResult Result(bool known, int subscriptionId)
        {
            return known ? new RTResult { IsError = false } : new RTResult { IsError = true, Message = "Unknown chain subscription " + subscriptionId + "." };
        }

        #endregion
    }
}
