// STAND-IN for the desktop application's realtime service (one per client, exported through "RawDataService"):
// subscriptions to the instruments of desktop-data.json, with an image and, in streaming mode, timed updates.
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
    /// The stand-in's <see cref="CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeService"/> for one client.
    /// </summary>
    public class RealtimeService : CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeService, IDisposable
    {
        #region Nested types

        private sealed class Subscription
        {
            public int Id;
            public List<string> Items;
            public List<string> Fields;     // null: all the fields of each instrument
            public readonly HashSet<string> RemovedFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public OpenMode Mode;
            public bool Paused;
            public bool Imaged;             // its first image has gone: updates may follow
            public int UpdateNumber;
            public IRawRealtimeSubscriptionCallback Callback;
        }

        #endregion

        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>The period of the updates of streaming subscriptions.</summary>
        private static readonly TimeSpan UpdatePeriod = TimeSpan.FromMilliseconds(300);

        private static int lastSubscriptionId;

        private readonly object sync = new object();
        private readonly Dictionary<int, Subscription> subscriptions = new Dictionary<int, Subscription>();
        private readonly CallbackQueue callbacks;
        private Timer updateTimer;
        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the realtime service of one client.
        /// </summary>
        /// <param name="clientCookie">The client cookie (names the callback thread).</param>
        public RealtimeService(string clientCookie)
        {
            callbacks = new CallbackQueue("Realtime " + clientCookie);
        }

        #endregion

        #region IRawRealtimeService

        /// <summary>
        /// Announces the feeds of the data file (and their aliases) to the service listener.
        /// </summary>
        public RTResult SetClientListener(IRawRealtimeServiceCallback serviceCallback)
        {
            if (serviceCallback != null)
                callbacks.Post(() => AnnounceFeeds(serviceCallback));
            return new RTResult { IsError = false };
        }

        /// <summary>Nothing to forget (the listener is only told the feeds).</summary>
        public void RemoveClientListener()
        {
        }

        /// <summary>Opens a subscription (statuses, image, and updates in Normal mode).</summary>
        public RTSubscriptionResult Subscribe(RawRealtimeRequest subscriptionRequest, IRawRealtimeSubscriptionCallback subscriptionCallback)
        {
            return Open(subscriptionRequest, subscriptionCallback);
        }

        /// <summary>Not served by the stand-in (the SDK subscribes through Subscribe).</summary>
        public RTSubscriptionResult SubscribeEx(RawRealtimeRequest subscriptionRequest, IRawRealtimeSubscriptionCallbackEx subscriptionCallbackEx)
        {
            return NotServed("Ex subscriptions");
        }

        /// <summary>Closes a subscription.</summary>
        public RTResult Unsubscribe(int subscriptionId)
        {
            lock (sync)
                return subscriptions.Remove(subscriptionId) ? Ok() : UnknownSubscription(subscriptionId);
        }

        /// <summary>Stops the updates of a subscription.</summary>
        public RTResult Pause(int subscriptionId)
        {
            return Change(subscriptionId, s => s.Paused = true);
        }

        /// <summary>Restarts the updates of a subscription, with a new image.</summary>
        public RTResult Resume(int subscriptionId)
        {
            return Change(subscriptionId, s =>
            {
                s.Paused = false;
                PostImage(s, s.Items, null, true);
            });
        }

        /// <summary>True when the subscription is paused.</summary>
        public bool IsPaused(int subscriptionId)
        {
            lock (sync)
            {
                Subscription subscription;
                return subscriptions.TryGetValue(subscriptionId, out subscription) && subscription.Paused;
            }
        }

        /// <summary>Adds fields to a subscription and sends an image of them (unless paused: Resume sends one).</summary>
        public RTResult AddFieldNames(int subscriptionId, string[] fieldName)
        {
            var added = (fieldName ?? new string[0]).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            return Change(subscriptionId, s =>
            {
                foreach (var field in added)
                {
                    s.RemovedFields.Remove(field);
                    if (s.Fields != null && !s.Fields.Contains(field, StringComparer.OrdinalIgnoreCase))
                        s.Fields.Add(field);
                }
                if (!s.Paused)
                    PostImage(s, s.Items, added, false);
            });
        }

        /// <summary>Removes fields from a subscription.</summary>
        public RTResult RemoveFieldNames(int subscriptionId, string[] fieldName)
        {
            return Change(subscriptionId, s =>
            {
                foreach (var field in fieldName ?? new string[0])
                {
                    s.RemovedFields.Add(field);
                    if (s.Fields != null)
                        s.Fields.RemoveAll(f => string.Equals(f, field, StringComparison.OrdinalIgnoreCase));
                }
            });
        }

        /// <summary>Adds instruments to a subscription, with their statuses and image (unless paused: Resume sends them).</summary>
        public RTResult AddItems(int subscriptionId, string[] item)
        {
            return Change(subscriptionId, s =>
            {
                var added = (item ?? new string[0]).Where(i => !s.Items.Contains(i)).Distinct().ToList();
                s.Items.AddRange(added);
                if (!s.Paused)
                    PostImage(s, added, null, true);
            });
        }

        /// <summary>Removes instruments from a subscription.</summary>
        public RTResult RemoveItems(int subscriptionId, string[] item)
        {
            return Change(subscriptionId, s => s.Items.RemoveAll(i => (item ?? new string[0]).Contains(i)));
        }

        /// <summary>Not served by the stand-in (the data file has no order books).</summary>
        public RTSubscriptionResult SubscribeOrderBook(RawOrderBookRequest subscriptionRequest, IRawOrderBookSubscriptionCallback subscriptionCallback)
        {
            return NotServed("Order books");
        }

        /// <summary>Not served by the stand-in (no data models).</summary>
        public RTSubscriptionResult SubscribeGenericMessage(RawGenericMessageRequest subscriptionRequest, IRawGenericMessageSubscriptionCallback genericMessageCallback)
        {
            return NotServed("Generic messages");
        }

        /// <summary>Not served by the stand-in (no data models).</summary>
        public RTResult SendGenericMessage(int subscriptionId, string messageName, string message)
        {
            return new RTResult { IsError = true, Message = "Generic messages are not served by the desktop stand-in." };
        }

        /// <summary>Not served by the stand-in (no data models).</summary>
        public RTSubscriptionResult SubscribeGenericMessageEx(RawGenericMessageRequestEx subscriptionRequest, IRawGenericMessageSubscriptionCallbackEx genericMessageCallbackEx)
        {
            return NotServed("Generic messages");
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Drops every subscription and stops the updates and the callback worker.
        /// </summary>
        public void Dispose()
        {
            lock (sync)
            {
                disposed = true;
                subscriptions.Clear();
                if (updateTimer != null)
                    updateTimer.Dispose();
            }
            callbacks.Dispose();
        }

        #endregion

        #region Private methods

        private RTSubscriptionResult Open(RawRealtimeRequest request, IRawRealtimeSubscriptionCallback callback)
        {
            if (request == null || request.Items == null || request.Items.Length == 0)
                return new RTSubscriptionResult { IsError = true, Message = "No item to subscribe." };
            if (!string.IsNullOrEmpty(request.Service) && FindFeed(request.Service) == null)
                return new RTSubscriptionResult { IsError = true, Message = "Unknown service " + request.Service + "." };

            var fields = request.AllFields || request.FieldNames == null || request.FieldNames.Length == 0
                ? null
                : request.FieldNames.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            var subscription = new Subscription
            {
                Id = Interlocked.Increment(ref lastSubscriptionId),
                Items = request.Items.Distinct().ToList(),
                Fields = fields,
                Mode = request.Mode,
                Callback = callback
            };

            lock (sync)
            {
                if (disposed)
                    return new RTSubscriptionResult { IsError = true, Message = "The client is gone." };
                subscriptions[subscription.Id] = subscription;
                if (subscription.Mode == OpenMode.Normal && updateTimer == null)
                    updateTimer = new Timer(_ => callbacks.Post(SendUpdates), null, UpdatePeriod, UpdatePeriod);
                PostImage(subscription, subscription.Items, null, true);
            }
            Logger.Debug(m => m("Subscription {0}: {1} x {2} ({3}).", subscription.Id, string.Join(",", subscription.Items),
                fields == null ? "all fields" : string.Join(",", fields), subscription.Mode));
            return new RTSubscriptionResult { SubscriptionId = subscription.Id, IsError = false };
        }

        /// <summary>
        /// Queues the statuses (when asked) and the image of some items of a subscription; only the given fields
        /// when <paramref name="onlyFields"/> is set.
        /// </summary>
        private void PostImage(Subscription subscription, IList<string> items, IList<string> onlyFields, bool withStatus)
        {
            var itemList = items.ToList();
            callbacks.Post(() =>
            {
                var records = new List<RawRealtimeRecord>();
                lock (sync)
                {
                    if (!subscriptions.ContainsKey(subscription.Id))
                        return;
                    foreach (var item in itemList.Where(i => DesktopData.FindInstrument(i) != null))
                        foreach (var field in FieldsOf(subscription, item).Where(f => onlyFields == null || onlyFields.Contains(f, StringComparer.OrdinalIgnoreCase)))
                            records.Add(RealtimeFields.Record(item, field, subscription.UpdateNumber));
                    subscription.Imaged = true;
                }

                if (withStatus)
                    foreach (var item in itemList)
                        subscription.Callback.OnStatus(subscription.Id, item, (int)(DesktopData.FindInstrument(item) != null ? ItemStatus.Ok : ItemStatus.Closed));

                if (records.Count > 0)
                    subscription.Callback.OnImage(subscription.Id, records.ToArray());
            });
        }

        /// <summary>
        /// Sends the next update of every running streaming subscription: the moving fields it has.
        /// </summary>
        private void SendUpdates()
        {
            var updates = new List<KeyValuePair<Subscription, RawRealtimeRecord[]>>();
            lock (sync)
            {
                foreach (var subscription in subscriptions.Values.Where(s => s.Mode == OpenMode.Normal && !s.Paused && s.Imaged))
                {
                    var number = ++subscription.UpdateNumber;
                    var records = subscription.Items.Where(i => DesktopData.FindInstrument(i) != null)
                        .SelectMany(i => FieldsOf(subscription, i).Where(RealtimeFields.IsMoving).Select(f => RealtimeFields.Record(i, f, number)))
                        .ToArray();
                    if (records.Length > 0)
                        updates.Add(new KeyValuePair<Subscription, RawRealtimeRecord[]>(subscription, records));
                }
            }

            foreach (var update in updates)
                update.Key.Callback.OnUpdate(update.Key.Id, update.Value);
        }

        private static IEnumerable<string> FieldsOf(Subscription subscription, string item)
        {
            return (subscription.Fields ?? RealtimeFields.AllFieldNames(item)).Where(f => !subscription.RemovedFields.Contains(f)).ToList();
        }

        private static void AnnounceFeeds(IRawRealtimeServiceCallback serviceCallback)
        {
            foreach (JObject feed in (JArray)DesktopData.Root["feeds"])
            {
                var name = (string)feed["name"];
                var description = (string)feed["description"];
                var state = (ServiceState)Enum.Parse(typeof(ServiceState), (string)feed["state"] ?? "Up");
                serviceCallback.OnServiceStatusChanged(name, name, description, false, true, state);
                foreach (var alias in feed["aliases"] ?? new JArray())
                    serviceCallback.OnServiceStatusChanged((string)alias, name, description, false, false, state);
            }
        }

        /// <summary>The feed of the data file with that name or alias, or null.</summary>
        private static JObject FindFeed(string service)
        {
            return ((JArray)DesktopData.Root["feeds"]).OfType<JObject>().FirstOrDefault(f =>
                string.Equals((string)f["name"], service, StringComparison.OrdinalIgnoreCase) ||
                (f["aliases"] ?? new JArray()).Any(a => string.Equals((string)a, service, StringComparison.OrdinalIgnoreCase)));
        }

        private RTResult Change(int subscriptionId, Action<Subscription> change)
        {
            lock (sync)
            {
                Subscription subscription;
                if (!subscriptions.TryGetValue(subscriptionId, out subscription))
                    return UnknownSubscription(subscriptionId);
                change(subscription);
                return Ok();
            }
        }

        private static RTResult Ok()
        {
            return new RTResult { IsError = false };
        }

        private static RTResult UnknownSubscription(int subscriptionId)
        {
            return new RTResult { IsError = true, Message = "Unknown subscription " + subscriptionId + "." };
        }

        private static RTSubscriptionResult NotServed(string what)
        {
            return new RTSubscriptionResult { IsError = true, Message = what + " are not served by the desktop stand-in." };
        }

        #endregion
    }
}
