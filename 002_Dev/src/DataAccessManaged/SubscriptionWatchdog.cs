/*
 * Tracks chain, realtime and time series subscriptions through weak references to their owner and
 * proxy, and on a periodic dispatcher tick releases every subscription whose owner has been
 * garbage collected. The Add and Remove methods change one shared context list under a write lock.
 * Each tick runs three passes, one per subscription kind. Each pass first takes matching contexts
 * whose owner is gone out of the list under the lock, then, outside the lock, calls Unsubscribe or
 * CancelRequest on any proxy still alive. Those calls are not awaited; they are given a timeout
 * and a warning-logging callback. After Dispose, the public methods check the disposed flag
 * through Ensure.ObjectNotDisposed.
 */
using Common.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Threading;

using CyvaVio.Desktop.SDK.DataAccess.ReferenceData;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;
using TSResult = CyvaVio.Eikon.Ipc.TSResult;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    /// Tracks subscriptions and releases them. Supports chain, realtime and time series subscriptions.
    /// </summary>
    internal sealed class SubscriptionWatchdog : ISubscriptionWatchdog
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Guards creation of the timer in Start, so concurrent first calls build only one
        /// DispatcherTimer.
        /// </summary>
        private readonly object timerLock = new object();

        /// <summary>
        /// Milliseconds between collection ticks; the constructor rejects values of zero or less.
        /// </summary>
        private readonly int collectionPeriod;
        /// <summary>
        /// Holds contexts of all three kinds together, with passes telling them apart by their
        /// closed generic type. It is read or changed only while subscriptionsLock is held. Add
        /// does not check for duplicates, so the same subscription can appear twice; the matching
        /// Remove drops every copy.
        /// </summary>
        private readonly List<SubscriptionContext> subscriptionContexts;
        /// <summary>
        /// NoRecursion is enough because ExtractEligibleSubscriptions only upgrades from an
        /// upgradeable read lock to a write lock, and an upgrade is allowed under this policy.
        /// </summary>
        private readonly ReaderWriterLockSlim subscriptionsLock;

        private bool disposed;
        /// <summary>
        /// Volatile, so the unlocked null check in Start sees a timer published by another thread.
        /// </summary>
        private volatile DispatcherTimer timer;

        /// <summary>
        /// <para>Initializes a new instance of the <see cref="SubscriptionWatchdog"/> class.</para>
        /// </summary>
        /// <param name="collectionPeriod">The period of collecting phases in ms.</param>
        public SubscriptionWatchdog(int collectionPeriod)
        {
            Ensure.Is<ArgumentException>(collectionPeriod > 0, "Collection period should be greater than 0.", "collectionPeriod");
            this.collectionPeriod = collectionPeriod;
            this.subscriptionsLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            this.subscriptionContexts = new List<SubscriptionContext>();
            // Starting here binds the timer to the dispatcher of the thread that constructs the
            // watchdog. Ticks fire only while that thread runs its dispatcher loop.
            Start();
        }

        public int CollectionPeriod => collectionPeriod;

        #region Public Methods

        /// <summary>
        /// Perfoms watchdog shutdown, frees up resources.
        /// </summary>
        public void Dispose()
        {
            // Logs at warning level on every call, including repeated calls that do nothing else.
            Logger.Warn(CultureInfo.InvariantCulture, m => m("Dispose"));
            if (!disposed)
            {
                if (subscriptionsLock != null)
                    subscriptionsLock.Dispose();

                // Reads the volatile field once, so the null check and Stop act on the same
                // instance.
                var localTimer = timer;
                localTimer?.Stop();

                disposed = true;
            }
        }

        /// <summary>
        /// Starts susbcription watchdog.
        /// Does nothing if timer is already running.
        /// </summary>
        public void Start()
        {
            Ensure.ObjectNotDisposed(this, disposed);
            Logger.Info(CultureInfo.InvariantCulture, m => m("Susbcription watchdog started."));

            // Double-checked creation: the cheap unlocked test skips the lock once the timer
            // exists, and the locked re-test stops two racing callers from both creating one.
            if (timer == null)
            {
                lock (timerLock)
                {
                    if (timer == null)
                    {
                        // This four-argument DispatcherTimer constructor starts the timer at once.
                        // Background priority lets ticks wait behind more urgent dispatcher work,
                        // and every tick calls OnTick on the dispatcher's thread.
                        timer = new DispatcherTimer(TimeSpan.FromMilliseconds(collectionPeriod), DispatcherPriority.Background, (s, e) => OnTick(), Dispatcher.CurrentDispatcher);
                    }
                }
            }
        }

        /// <summary>
        /// Removes chain subscription from watchdog.
        /// </summary>
        /// <param name="subscriptionId">Subscription ID to be removed.</param>
        /// <param name="rawChainService">Raw chain proxy.</param>
        public void RemoveChainReference(int subscriptionId, IRawChainService rawChainService)
        {
            Ensure.ObjectNotDisposed(this, disposed);
            Ensure.ArgumentNotNull(rawChainService, "rawChainService");
            Logger.Trace(CultureInfo.InvariantCulture, m => m("RemoveChainReference({0})", subscriptionId));

            try
            {
                subscriptionsLock.EnterWriteLock();
                // Removes every matching entry, including duplicates, and does nothing if none
                // match.
                subscriptionContexts.RemoveAll(
                    context =>
                    {
                        // The as-cast skips realtime and time series contexts.
                        // SubscriptionContext<int, IRawRealtimeService> shares the int key but is
                        // a different closed type, so it can never match here.
                        var ctx = context as SubscriptionContext<int, IRawChainService>;
                        // The proxy must be the same instance. A context whose proxy has already
                        // been collected returns null here and so cannot match.
                        return ctx != null && ctx.SubscriptionKey == subscriptionId && ReferenceEquals(ctx.SubscriptionProxy, rawChainService);
                    });
            }
            finally
            {
                subscriptionsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Adds chain subscription to the list of tracked susbcriptions.
        /// </summary>
        /// <param name="subscriptionId">Subscription ID to be added.</param>
        /// <param name="subscriptionOwner">Subscription owner, tracked by <see cref="WeakReference"/>.</param>
        /// <param name="rawChainService">Raw chain proxy.</param>
        public void AddChainReference(int subscriptionId, object subscriptionOwner, IRawChainService rawChainService)
        {
            Ensure.ObjectNotDisposed(this, disposed);
            Ensure.ArgumentNotNull(subscriptionOwner, "subscriptionOwner");
            Ensure.ArgumentNotNull(rawChainService, "rawChainService");
            Logger.Trace(CultureInfo.InvariantCulture, m => m("AddChainReference({0})", subscriptionId));

            try
            {
                subscriptionsLock.EnterWriteLock();
                // The watchdog holds the owner only weakly, so it never keeps the owner alive.
                // Once the owner is collected, the next tick unsubscribes the proxy.
                subscriptionContexts.Add(new SubscriptionContext<int, IRawChainService>(subscriptionId, subscriptionOwner, rawChainService));
            }
            finally
            {
                subscriptionsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes realtime subscription from watchdog.
        /// </summary>
        /// <param name="subscriptionId">Subscription ID to be removed.</param>
        /// <param name="rawRealtimeService">Realtime proxy.</param>
        public void RemoveRealtimeReference(int subscriptionId, IRawRealtimeService rawRealtimeService)
        {
            Ensure.ObjectNotDisposed(this, disposed);
            Ensure.ArgumentNotNull(rawRealtimeService, "rawRealtimeService");
            Logger.Trace(CultureInfo.InvariantCulture, m => m("RemoveRealtimeReference({0})", subscriptionId));

            try
            {
                subscriptionsLock.EnterWriteLock();
                subscriptionContexts.RemoveAll(
                    context =>
                    {
                        var ctx = context as SubscriptionContext<int, IRawRealtimeService>;
                        // Same matching rule as the chain case: same key type, same id and the
                        // very same proxy instance.
                        return ctx != null && ctx.SubscriptionKey == subscriptionId && ReferenceEquals(ctx.SubscriptionProxy, rawRealtimeService);
                    });
            }
            finally
            {
                subscriptionsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Adds realtime subscription to the list of tracked susbcriptions.
        /// </summary>
        /// <param name="subscriptionId">Subscription ID to be added.</param>
        /// <param name="subscriptionOwner">Subscription owner, tracked by <see cref="WeakReference"/>.</param>
        /// <param name="rawRealtimeService">Realtime proxy.</param>
        public void AddRealtimeReference(int subscriptionId, object subscriptionOwner, IRawRealtimeService rawRealtimeService)
        {
            Ensure.ObjectNotDisposed(this, disposed);
            Ensure.ArgumentNotNull(subscriptionOwner, "subscriptionOwner");
            Ensure.ArgumentNotNull(rawRealtimeService, "rawRealtimeService");
            Logger.Trace(CultureInfo.InvariantCulture, m => m("AddRealtimeReference({0})", subscriptionId));

            try
            {
                subscriptionsLock.EnterWriteLock();
                // The realtime proxy is also held weakly, so if it is collected before the owner
                // the later tick skips the release.
                subscriptionContexts.Add(new SubscriptionContext<int, IRawRealtimeService>(subscriptionId, subscriptionOwner, rawRealtimeService));
            }
            finally
            {
                subscriptionsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes time series subscription from watchdog.
        /// </summary>
        /// <param name="requestId">Request ID.</param>
        /// <param name="clientCookie">Client cookie.</param>
        /// <param name="rawTimeSeriesService">Time series proxy.</param>
        public void RemoveTimeSeriesReference(int requestId, string clientCookie, IRawTimeSeriesService rawTimeSeriesService)
        {
            Ensure.ObjectNotDisposed(this, disposed);
            // The cookie is part of the key, so null or empty cookies are rejected before any
            // locking.
            Ensure.ArgumentNotNullOrEmpty(clientCookie, "clientCookie");
            Ensure.ArgumentNotNull(rawTimeSeriesService, "rawTimeSeriesService");
            Logger.Trace(CultureInfo.InvariantCulture, m => m("RemoveTimeSeriesReference({0}, {1})", requestId, clientCookie));

            try
            {
                subscriptionsLock.EnterWriteLock();
                subscriptionContexts.RemoveAll(
                    context =>
                    {
                        var ctx = context as SubscriptionContext<TimeSeriesSubscriptionKey, IRawTimeSeriesService>;
                        // A new key is built for each comparison, and key equality needs both the
                        // cookie string and the request id to match.
                        return null != ctx
                               && ctx.SubscriptionKey.Equals(new TimeSeriesSubscriptionKey(requestId, clientCookie))
                               && ReferenceEquals(ctx.SubscriptionProxy, rawTimeSeriesService);
                    });
            }
            finally
            {
                subscriptionsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Adds time series subscription to the list of tracked susbcriptions.
        /// </summary>
        /// <param name="requestId">Request ID.</param>
        /// <param name="clientCookie">Client cookie.</param>
        /// <param name="subscriptionOwner">Subscription owner, tracked by <see cref="WeakReference"/>.</param>
        /// <param name="rawTimeSeriesService">Time series proxy.</param>
        public void AddTimeSeriesReference(int requestId, string clientCookie, object subscriptionOwner, IRawTimeSeriesService rawTimeSeriesService)
        {
            Ensure.ObjectNotDisposed(this, disposed);
            Ensure.ArgumentNotNullOrEmpty(clientCookie, "clientCookie");
            Ensure.ArgumentNotNull(subscriptionOwner, "subscriptionOwner");
            Ensure.ArgumentNotNull(rawTimeSeriesService, "rawTimeSeriesService");
            Logger.Trace(CultureInfo.InvariantCulture, m => m("AddTimeSeriesReference({0}, {1})", requestId, clientCookie));

            try
            {
                subscriptionsLock.EnterWriteLock();
                // Time series subscriptions are keyed by the pair of request id and cookie rather
                // than a single integer id.
                subscriptionContexts.Add(new SubscriptionContext<TimeSeriesSubscriptionKey, IRawTimeSeriesService>(
                    new TimeSeriesSubscriptionKey(requestId, clientCookie), subscriptionOwner, rawTimeSeriesService));
            }
            finally
            {
                subscriptionsLock.ExitWriteLock();
            }
        }

        #endregion/*Public Methods*/

        #region Private Methods

        /// <summary>
        /// Runs the three kinds in a fixed order: chain, realtime, then time series. Each pass
        /// takes and releases the lock on its own, so Add and Remove calls can slip in between
        /// passes. The logged counts include contexts skipped because their proxy was already gone.
        /// </summary>
        private void OnTick()
        {
            var releasedChainSubscriptions = TryReleaseSubscriptions<SubscriptionContext<int, IRawChainService>>(ReleaseChainSubscription);
            var releasedRealtimeSubscriptions = TryReleaseSubscriptions<SubscriptionContext<int, IRawRealtimeService>>(ReleaseRealtimeSubscription);
            var releasedTimeSeriesSusbcriptions = TryReleaseSubscriptions<SubscriptionContext<TimeSeriesSubscriptionKey, IRawTimeSeriesService>>(ReleaseTimeSeriesSubscription);

            if (releasedChainSubscriptions > 0)
                Logger.Trace(CultureInfo.InvariantCulture, m => m("{0} unscoped chain subscriptions released.", releasedChainSubscriptions));
            if (releasedRealtimeSubscriptions > 0)
                Logger.Trace(CultureInfo.InvariantCulture, m => m("{0} unscoped realtime subscriptions released.", releasedRealtimeSubscriptions));
            if (releasedTimeSeriesSusbcriptions > 0)
                Logger.Trace(CultureInfo.InvariantCulture, m => m("{0} unscoped time series subscriptions released.", releasedTimeSeriesSusbcriptions));
        }

        private static void ReleaseChainSubscription(SubscriptionContext<int, IRawChainService> context)
        {
            var subscriptionId = context.SubscriptionKey;

            // The returned task is not awaited, so this method returns before the unsubscribe
            // finishes. TimeoutAfter bounds it by Settings.UdaConnectionTimeout on
            // DataAccessTaskScheduler. Finally is handed a callback that logs a warning carrying
            // the exception.
            context.SubscriptionProxy.Unsubscribe(subscriptionId)
                .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Finally(ex => Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot unsubscribe chain (subscriptionId = {0})", subscriptionId), ex),
                         DataAccessTaskScheduler.Instance);

            // Logged as soon as the unsubscribe is issued, not when it completes.
            Logger.Trace(CultureInfo.InvariantCulture, m => m("Chain subscription id={0} released.", subscriptionId));
        }

        private static void ReleaseRealtimeSubscription(SubscriptionContext<int, IRawRealtimeService> context)
        {
            var subscriptionId = context.SubscriptionKey;

            // Same issue-and-forget pattern as the chain release, against the realtime proxy.
            context.SubscriptionProxy.Unsubscribe(subscriptionId)
                .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Finally(ex => Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot unsubscribe realtime data (subscriptionId = {0})", subscriptionId), ex),
                         DataAccessTaskScheduler.Instance);

            Logger.Trace(CultureInfo.InvariantCulture, m => m("Realtime subscription id={0} released.", subscriptionId));
        }

        private static void ReleaseTimeSeriesSubscription(SubscriptionContext<TimeSeriesSubscriptionKey, IRawTimeSeriesService> context)
        {
            var subscriptionKey = context.SubscriptionKey;

            // Time series requests are ended with CancelRequest, which takes the request id and
            // the cookie, instead of Unsubscribe.
            context.SubscriptionProxy.CancelRequest(subscriptionKey.RequestId, subscriptionKey.ClientCookie)
               .TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
               .Finally(ex => Logger.Warn(CultureInfo.InvariantCulture, m => m("Cannot unsubscribe time series (requestId = {0}, clientCookie = {1})", subscriptionKey.RequestId, subscriptionKey.ClientCookie), ex),
                       DataAccessTaskScheduler.Instance);

            Logger.Trace(CultureInfo.InvariantCulture, m => m("TimeSeries subscription reqId={0}, clientCookie={1} released.", subscriptionKey.RequestId, subscriptionKey.ClientCookie));
        }

        /// <summary>
        /// Takes the eligible contexts of one kind out of the shared list and returns them. For
        /// example, with the list holding [chain A (owner collected), realtime B (owner alive),
        /// chain C (owner collected)], the chain pass returns [A, C] and leaves [B]. Because
        /// removal happens before release, a later Remove call for A cannot find it, and no context
        /// is released twice.
        /// </summary>
        private ICollection<TContext> ExtractEligibleSubscriptions<TContext>() where TContext : SubscriptionContext
        {
            try
            {
                // The upgradeable read lock lets ordinary readers continue while eligibility is
                // checked, and it allows only one thread to upgrade at a time.
                subscriptionsLock.EnterUpgradeableReadLock();
                // ToList takes a snapshot before the list is changed, since removing from a
                // List<T> while enumerating it throws.
                var eligibleContexts = subscriptionContexts.OfType<TContext>().Where(c => c.IsEligible).ToList();
                if (eligibleContexts.Count > 0)
                {
                    try
                    {
                        // The write lock is taken only when something must be removed, so most
                        // ticks never block writers.
                        subscriptionsLock.EnterWriteLock();
                        foreach (var context in eligibleContexts)
                        {
                            // Remove uses reference equality, because contexts do not override
                            // Equals, and drops the first occurrence, which is this exact
                            // instance.
                            subscriptionContexts.Remove(context);
                        }
                    }
                    finally
                    {
                        subscriptionsLock.ExitWriteLock();
                    }
                }

                // Returns an empty list when nothing is eligible, so the caller's count is then
                // zero.
                return eligibleContexts;
            }
            finally
            {
                subscriptionsLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Calls the release action outside the lock, so slow proxy calls do not block Add and
        /// Remove. Returns how many contexts were taken from the list, released or not.
        /// </summary>
        private int TryReleaseSubscriptions<TContext>(Action<TContext> releaseAction)
            where TContext : SubscriptionContext
        {
            var eligibleSubscriptions = ExtractEligibleSubscriptions<TContext>();

            foreach (var subscription in eligibleSubscriptions)
            {
                // A collected proxy has nothing left to call, so the context is dropped without a
                // release call.
                if (!subscription.IsDisposed)
                    releaseAction(subscription);
            }

            return eligibleSubscriptions.Count;
        }

        /// <summary>
        /// Base type that lets one list hold contexts with different key and proxy types. The owner
        /// and the proxy are each held by a WeakReference.
        /// </summary>
        private abstract class SubscriptionContext
        {
            protected SubscriptionContext(object subscriptionOwner, object subscriptionProxy)
            {
                this.ownerRef = new WeakReference(subscriptionOwner);
                this.proxyRef = new WeakReference(subscriptionProxy);
            }

            /// <summary>
            /// A context becomes eligible for release once its owner has been collected.
            /// </summary>
            public bool IsEligible => !ownerRef.IsAlive;

            /// <summary>
            /// Returns null once the proxy has been collected.
            /// </summary>
            protected object SubscriptionProxy => proxyRef.Target;

            public bool IsDisposed => !proxyRef.IsAlive;

            private readonly WeakReference ownerRef;
            private readonly WeakReference proxyRef;
        }

        private class SubscriptionContext<TKey, TProxy> : SubscriptionContext
        {
            public SubscriptionContext(TKey subscriptionKey, object subscriptionOwner, TProxy subscriptionProxy)
                : base(subscriptionOwner, subscriptionProxy)
            {
                SubscriptionKey = subscriptionKey;
            }

            public TKey SubscriptionKey { get; }

            /// <summary>
            /// Hides the base member with a typed cast of the weak target. A collected proxy gives
            /// null, which casts without error when TProxy is a reference type.
            /// </summary>
            public new TProxy SubscriptionProxy => (TProxy)base.SubscriptionProxy;
        }

        /// <summary>
        /// Key for time series contexts. Value equality compares the cookie with string.Equals and
        /// the request id, both of which must match.
        /// </summary>
        private struct TimeSeriesSubscriptionKey
        {
            private readonly string clientCookie;
            private readonly int requestId;

            public TimeSeriesSubscriptionKey(int requestId, string clientCookie)
            {
                this.requestId = requestId;
                this.clientCookie = clientCookie;
            }

            public int RequestId => requestId;

            public string ClientCookie => clientCookie;

            public bool Equals(TimeSeriesSubscriptionKey other)
            {
                return string.Equals(clientCookie, other.clientCookie) && requestId == other.requestId;
            }

            public override bool Equals(object obj)
            {
                // A boxed key is never null, so this check only returns false early for a null
                // argument.
                if (ReferenceEquals(null, obj)) return false;
                return obj is TimeSeriesSubscriptionKey && Equals((TimeSeriesSubscriptionKey)obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Unchecked lets the multiplication wrap instead of throwing. For example, a
                    // null cookie with requestId 7 hashes to 0 * 397 ^ 7 = 7.
                    return ((clientCookie != null ? clientCookie.GetHashCode() : 0) * 397) ^ requestId;
                }
            }

            public static bool operator ==(TimeSeriesSubscriptionKey left, TimeSeriesSubscriptionKey right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(TimeSeriesSubscriptionKey left, TimeSeriesSubscriptionKey right)
            {
                return !left.Equals(right);
            }
        }

        #endregion/*Private Methods*/
    }
}
