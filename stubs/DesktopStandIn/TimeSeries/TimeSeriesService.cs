// STAND-IN: the desktop application's time-series service, part of the desktop stand-in (the server behind 004's
// RawTimeSeriesServiceStubImpl, stub id "TimeSeriesService"). It answers data requests (bars of a day or longer built
// from the daily bars of desktop-data.json, with periodic updates for subscriptions), view and feed lists, and feed and
// instrument metadata from its "metadata" section. Every answer goes back through the client's callback on one worker
// thread, after the request has returned.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Common.Logging;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;
using Newtonsoft.Json.Linq;
using IRawTimeSeriesServiceCallback = CyvaVio.Eikon.Ipc.IRawTimeSeriesServiceCallback;

namespace DesktopStandIn
{
    /// <summary>
    /// The desktop stand-in's time-series service.
    /// </summary>
    public class TimeSeriesService : CyvaVio.Eikon.Ipc.Stubs.IRawTimeSeriesService, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        #region [ Fields ]

        /// <summary>Number of records per OnDataReceived call.</summary>
        private const int ChunkSize = 20;

        /// <summary>Time between two updates of a subscription.</summary>
        private static readonly TimeSpan UpdatePeriod = TimeSpan.FromMilliseconds(500);

        private readonly ConcurrentDictionary<string, IRawTimeSeriesServiceCallback> clients =
            new ConcurrentDictionary<string, IRawTimeSeriesServiceCallback>();
        private readonly Dictionary<Tuple<string, int>, ActiveRequest> requests = new Dictionary<Tuple<string, int>, ActiveRequest>();
        private readonly CallbackQueue callbacks = new CallbackQueue("TimeSeriesService");
        private bool disposed;

        #endregion

        #region [ IRawTimeSeriesService members ]

        /// <summary>Stores the client's callback under its cookie.</summary>
        public TSResult SetClientListener(string clientCookie, IRawTimeSeriesServiceCallback serviceCallback)
        {
            Ensure.ArgumentNotNull(clientCookie, "clientCookie");
            Ensure.ArgumentNotNull(serviceCallback, "serviceCallback");

            clients[clientCookie] = serviceCallback;
            Logger.Debug(CultureInfo.InvariantCulture, m => m("SetClientListener({0})", clientCookie));
            return TSResult.NoError;
        }

        /// <summary>Drops the client's callback and stops its requests.</summary>
        public TSResult RemoveClient(string clientCookie)
        {
            Ensure.ArgumentNotNull(clientCookie, "clientCookie");

            IRawTimeSeriesServiceCallback callback;
            clients.TryRemove(clientCookie, out callback);
            lock (requests)
            {
                foreach (var key in requests.Keys.Where(k => k.Item1 == clientCookie).ToList())
                    Stop(key);
            }
            Logger.Debug(CultureInfo.InvariantCulture, m => m("RemoveClient({0})", clientCookie));
            return TSResult.NoError;
        }

        /// <summary>Sends the instrument's bars (then updates, when subscribing) to the client.</summary>
        public TSResult RequestData(int requestId, string clientCookie, TSDataRequest req, TSTasFilter[] filters)
        {
            Ensure.ArgumentNotNull(req, "req");
            Logger.Debug(CultureInfo.InvariantCulture, m => m("RequestData({0}, {1}, {2})", requestId, clientCookie, req));
            return Accept(requestId, clientCookie, r => SendData(r, req));
        }

        /// <summary>Sends the views served for the instrument.</summary>
        public TSResult RequestViewList(int requestId, string clientCookie, TSViewListRequest req)
        {
            Ensure.ArgumentNotNull(req, "req");
            return Accept(requestId, clientCookie, r =>
            {
                var instrument = DesktopData.FindInstrument(req.RIC);
                if (instrument == null)
                    Fail(r, TSErrorType.NoSuchRic, "Unknown RIC " + req.RIC);
                else if (!TimeSeriesData.IsKnownFeed(req.Feed))
                    Fail(r, TSErrorType.NoSuchFeed, "Unknown feed " + req.Feed);
                else
                    Send(r, cb => cb.OnViewListReceived(r.Id, TimeSeriesData.ViewRecords(instrument)));
                Done(r);
            });
        }

        /// <summary>Sends the metadata of the instrument asked for by the flags.</summary>
        public TSResult RequestAsset(int requestId, string clientCookie, TSAssetRequest req)
        {
            Ensure.ArgumentNotNull(req, "req");
            if (req.AssetTypes == TSAssetType.None)
                return TSResult.CreateFromError("No asset type requested");

            return Accept(requestId, clientCookie, r =>
            {
                var types = req.AssetTypes;
                var instrument = DesktopData.FindInstrument(req.RIC);
                if (instrument == null)
                    Fail(r, TSErrorType.NoSuchRic, "Unknown RIC " + req.RIC);
                else if (!TimeSeriesData.IsKnownFeed(req.Feed))
                    Fail(r, TSErrorType.NoSuchFeed, "Unknown feed " + req.Feed);
                else
                {
                    if (types.HasFlag(TSAssetType.Data))
                        Send(r, cb => cb.OnAssetDataReceived(r.Id, TimeSeriesData.AssetData(instrument, req.Feed), TSDataReceptionType.LastChunk));
                    if (types.HasFlag(TSAssetType.TradingSessions))
                        Send(r, cb => cb.OnAssetTradingSessionReceived(r.Id, TimeSeriesData.TradingSessions(instrument), TSDataReceptionType.LastChunk));
                    if (types.HasFlag(TSAssetType.Holidays))
                        Send(r, cb => cb.OnAssetHolidayReceived(r.Id, TimeSeriesData.Holidays(instrument), TSDataReceptionType.LastChunk));
                    if (types.HasFlag(TSAssetType.EconData))
                        Send(r, cb => cb.OnAssetEconDataReceived(r.Id, TimeSeriesData.EconData(), TSDataReceptionType.LastChunk));
                    if (types.HasFlag(TSAssetType.Conversion))
                        Send(r, cb => cb.OnAssetConversionReceived(r.Id, TimeSeriesData.Conversions(), TSDataReceptionType.LastChunk));
                }
                Done(r);
            });
        }

        /// <summary>Sends the feed's currencies, exchanges, time zones or units, one record per call.</summary>
        public TSResult RequestAssetList(int requestId, string clientCookie, TSAssetListRequest req)
        {
            Ensure.ArgumentNotNull(req, "req");
            switch (req.Type)
            {
                case TSAssetListRequestType.Currency:
                    return AcceptList(requestId, clientCookie, req.Feed, TimeSeriesData.Currencies, (cb, id, x, f) => cb.OnAssetCurrencyReceived(id, x, f));
                case TSAssetListRequestType.Exchange:
                    return AcceptList(requestId, clientCookie, req.Feed, TimeSeriesData.Exchanges, (cb, id, x, f) => cb.OnAssetExchangeReceived(id, x, f));
                case TSAssetListRequestType.Timezone:
                    return AcceptList(requestId, clientCookie, req.Feed, TimeSeriesData.Timezones, (cb, id, x, f) => cb.OnAssetTimezoneReceived(id, x, f));
                case TSAssetListRequestType.Unit:
                    return AcceptList(requestId, clientCookie, req.Feed, TimeSeriesData.Units, (cb, id, x, f) => cb.OnAssetUnitReceived(id, x, f));
                default:
                    return TSResult.CreateFromError("Unsupported asset list type {0}", req.Type);
            }
        }

        /// <summary>Sends the feeds of the data file.</summary>
        public TSResult RequestFeeds(int requestId, string clientCookie)
        {
            return Accept(requestId, clientCookie, r =>
            {
                Send(r, cb => cb.OnFeedsReceived(r.Id, TimeSeriesData.FeedRecords(), TSDataReceptionType.LastChunk));
                Done(r);
            });
        }

        /// <summary>Stops the request (and the updates of a subscription).</summary>
        public TSResult CancelRequest(int requestId, string clientCookie)
        {
            Logger.Debug(CultureInfo.InvariantCulture, m => m("CancelRequest({0}, {1})", requestId, clientCookie));
            lock (requests)
            {
                Stop(Tuple.Create(clientCookie, requestId));
            }
            return TSResult.NoError;
        }

        #endregion

        #region [ Data requests ]

        private void SendData(ActiveRequest r, TSDataRequest req)
        {
            var instrument = DesktopData.FindInstrument(req.RIC);
            var facts = req.Facts == null || req.Facts.Length == 0 ? null : req.Facts.Select(f => (f ?? "").ToUpperInvariant()).ToList();

            if (instrument == null)
                Fail(r, TSErrorType.NoSuchRic, "Unknown RIC " + req.RIC);
            else if (!TimeSeriesData.IsKnownFeed(req.Feed))
                Fail(r, TSErrorType.NoSuchFeed, "Unknown feed " + req.Feed);
            else if (TimeSeriesData.FindView(string.IsNullOrEmpty(req.View) ? TimeSeriesData.DefaultView : req.View) == null)
                Fail(r, TSErrorType.NoSuchView, "Unknown view " + req.View);
            else if (!TimeSeriesData.IsServedInterval(req.Interval) || req.IntervalLength > 1)
                Fail(r, TSErrorType.NoSuchInterval, string.Format(CultureInfo.InvariantCulture,
                    "Interval {0}x{1} is not served (daily, weekly, monthly, quarterly and yearly bars only)", req.IntervalLength, req.Interval));
            else if (facts != null && facts.Any(f => !IsFact(f)))
                Fail(r, TSErrorType.NoSuchFact, "Unknown fact " + facts.First(f => !IsFact(f)));
            else
            {
                var series = TimeSeriesData.Aggregate(TimeSeriesData.DailyBars(instrument), req.Interval);
                var points = Cut(series, req).ToList();

                if (points.Count == 0)
                    Send(r, cb => cb.OnDataReceived(r.Id, new TSDataRecord[0], TSDataReceptionType.LoadLastChunk));
                for (int i = 0; i < points.Count; i += ChunkSize)
                {
                    var chunk = points.Skip(i).Take(ChunkSize).Select(b => TimeSeriesData.ToRecord(b, facts, req.TimeZoneFlag)).ToArray();
                    var flags = i + ChunkSize >= points.Count ? TSDataReceptionType.LoadLastChunk : TSDataReceptionType.Load;
                    Send(r, cb => cb.OnDataReceived(r.Id, chunk, flags));
                }

                if (req.Subscribe && series.Count > 0)
                {
                    StartUpdates(r, req, facts, series[series.Count - 1]);
                    return;
                }
            }
            Done(r);
        }

        private static bool IsFact(string fact)
        {
            return fact == TimeSeriesData.TimestampField || TimeSeriesData.BarFacts.Contains(fact);
        }

        /// <summary>The bars between From and To (open when unset: HasNull*Value, MinValue or MaxValue), the last
        /// NumberOfPoints of them when it is above 0, oldest first.</summary>
        private static IEnumerable<Bar> Cut(List<Bar> series, TSDataRequest req)
        {
            bool hasFrom = !req.HasNullFromValue && req.From != DateTime.MinValue && req.From != DateTime.MaxValue;
            bool hasTo = !req.HasNullToValue && req.To != DateTime.MinValue && req.To != DateTime.MaxValue;

            var points = series.Where(b => (!hasFrom || b.Date >= req.From.Date) && (!hasTo || b.Date <= req.To));
            if (req.NumberOfPoints > 0)
                points = points.Reverse().Take(req.NumberOfPoints).Reverse();
            return points;
        }

        /// <summary>Every UpdatePeriod: two updates of the last point (close up 0.01, volume up 100, one more trade),
        /// then a new point at the next date (open = high = low = close = the last close, volume 100, one trade).</summary>
        private void StartUpdates(ActiveRequest r, TSDataRequest req, IList<string> facts, Bar lastBar)
        {
            var last = new Bar
            {
                Date = lastBar.Date, Open = lastBar.Open, High = lastBar.High, Low = lastBar.Low,
                Close = lastBar.Close, Volume = lastBar.Volume, Count = lastBar.Count
            };
            int updates = 0;

            Action update = () =>
            {
                TSDataReceptionType flags;
                if (++updates % 3 == 0)
                {
                    last = new Bar
                    {
                        Date = TimeSeriesData.NextDate(last.Date, req.Interval),
                        Open = last.Close, High = last.Close, Low = last.Close, Close = last.Close, Volume = 100, Count = 1
                    };
                    flags = TSDataReceptionType.UpdateNewPoint;
                }
                else
                {
                    last.Close = Math.Round(last.Close + 0.01, 4);
                    last.High = Math.Max(last.High, last.Close);
                    last.Volume += 100;
                    last.Count += 1;
                    flags = TSDataReceptionType.Update;
                }
                var record = TimeSeriesData.ToRecord(last, facts, req.TimeZoneFlag);
                Send(r, cb => cb.OnDataReceived(r.Id, new[] { record }, flags));
            };

            lock (requests)
            {
                if (!r.Stopped)
                    r.Timer = new Timer(_ => Post(r, update), null, UpdatePeriod, UpdatePeriod);
            }
        }

        #endregion

        #region [ Request plumbing ]

        /// <summary>A request being answered (or a running subscription).</summary>
        private class ActiveRequest
        {
            public string Cookie;
            public int Id;
            public IRawTimeSeriesServiceCallback Callback;
            public Timer Timer;
            public volatile bool Stopped;
        }

        private TSResult Accept(int requestId, string clientCookie, Action<ActiveRequest> answer)
        {
            IRawTimeSeriesServiceCallback callback;
            if (clientCookie == null || !clients.TryGetValue(clientCookie, out callback))
                return TSResult.CreateFromError("No listener set for client {0}", clientCookie);

            var r = new ActiveRequest { Cookie = clientCookie, Id = requestId, Callback = callback };
            lock (requests)
            {
                var key = Tuple.Create(clientCookie, requestId);
                Stop(key);
                requests[key] = r;
            }
            Post(r, () => answer(r));
            return TSResult.NoError;
        }

        private TSResult AcceptList<TRecord>(int requestId, string clientCookie, string feed, Func<TRecord[]> records,
            Action<IRawTimeSeriesServiceCallback, int, TRecord, TSDataReceptionType> callback) where TRecord : class
        {
            return Accept(requestId, clientCookie, r =>
            {
                if (!TimeSeriesData.IsKnownFeed(feed))
                    Fail(r, TSErrorType.NoSuchFeed, "Unknown feed " + feed);
                else
                {
                    var list = records();
                    if (list.Length == 0)
                        Send(r, cb => callback(cb, r.Id, null, TSDataReceptionType.LastChunk));
                    for (int i = 0; i < list.Length; i++)
                    {
                        var record = list[i];
                        var flags = i == list.Length - 1 ? TSDataReceptionType.LastChunk : TSDataReceptionType.None;
                        Send(r, cb => callback(cb, r.Id, record, flags));
                    }
                }
                Done(r);
            });
        }

        private void Fail(ActiveRequest r, TSErrorType error, string message)
        {
            Logger.Info(CultureInfo.InvariantCulture, m => m("Request {0} of {1} fails: {2} {3}", r.Id, r.Cookie, error, message));
            Send(r, cb => cb.OnError(r.Id, error, message));
        }

        /// <summary>Calls the client back, unless the request was stopped meanwhile.</summary>
        private void Send(ActiveRequest r, Action<IRawTimeSeriesServiceCallback> call)
        {
            if (r.Stopped)
                return;
            try
            {
                call(r.Callback);
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("Calling back request {0} of {1} failed.", r.Id, r.Cookie), ex);
            }
        }

        /// <summary>Forgets a request that is fully answered.</summary>
        private void Done(ActiveRequest r)
        {
            lock (requests)
            {
                ActiveRequest current;
                var key = Tuple.Create(r.Cookie, r.Id);
                if (requests.TryGetValue(key, out current) && current == r)
                    requests.Remove(key);
            }
        }

        /// <summary>Stops and forgets a request; the caller holds the lock.</summary>
        private void Stop(Tuple<string, int> key)
        {
            ActiveRequest r;
            if (!requests.TryGetValue(key, out r))
                return;
            r.Stopped = true;
            if (r.Timer != null)
                r.Timer.Dispose();
            requests.Remove(key);
        }

        private void Post(ActiveRequest r, Action action)
        {
            callbacks.Post(() =>
            {
                if (!r.Stopped)
                    action();
            });
        }

        #endregion

        #region [ IDisposable ]

        /// <summary>Stops every request and the worker thread.</summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            lock (requests)
            {
                foreach (var key in requests.Keys.ToList())
                    Stop(key);
            }
            callbacks.Dispose();
        }

        #endregion
    }
}
