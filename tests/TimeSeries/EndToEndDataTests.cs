/*
 * Runs time-series requests, a subscription, and the view and feed lists through the fixture's
 * TimeSeries service and checks them against the test data read through DesktopData. Request
 * collects chunks until one is flagged IsLast, so whole series can be compared against the data's
 * bars. Callbacks fill a ConcurrentQueue, BlockingCollection or TaskCompletionSource so they can
 * be read safely on the test thread whichever thread they run on.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;
using DesktopStandIn;
using Newtonsoft.Json.Linq;
using Tests.EndToEnd;
using Xunit;

namespace Tests.TimeSeries
{
    /// <summary>Data requests, subscriptions, view and feed lists through DataServices against the desktop stand-in.</summary>
    [Collection("Desktop")]
    public class EndToEndDataTests
    {
        private readonly ITimeSeriesDataService timeSeries;

        public EndToEndDataTests(DesktopFixture desktop)
        {
            timeSeries = desktop.UpServices().TimeSeries;
        }

        /// <summary>The data file's daily bars of the instrument: date, open, high, low, close, volume.</summary>
        private static List<JArray> FileBars(string ric)
        {
            // Each bar is a JSON array of date, open, high, low, close and volume, read by index 0
            // to 5 below.
            return DesktopData.FindInstrument(ric)["bars"].Cast<JArray>().ToList();
        }

        private static DateTime Date(JArray bar)
        {
            // The invariant culture makes the date text parse the same on every machine setting.
            return DateTime.Parse((string)bar[0], CultureInfo.InvariantCulture);
        }

        private static List<DataChunk> Request(ITimeSeriesDataRequestSetup setup)
        {
            var chunks = new ConcurrentQueue<DataChunk>();
            var last = new TaskCompletionSource<bool>();
            // Only the chunk marked IsLast completes the task; until then DesktopFixture.Wait
            // blocks on it.
            setup.OnDataReceived(c => { chunks.Enqueue(c); if (c.IsLast) last.TrySetResult(true); }).CreateAndSend();
            DesktopFixture.Wait(last.Task);
            // ToList copies the queue in arrival order.
            return chunks.ToList();
        }

        [Fact]
        public void Daily_bars_over_a_date_range_are_the_data_files_with_the_last_chunk_flagged()
        {
            var from = new DateTime(2024, 1, 1);
            var to = new DateTime(2024, 2, 29);
            // Expected bars are the data's bars dated within the range, both ends included.
            var file = FileBars("VOD.L").Where(b => Date(b) >= from && Date(b) <= to).ToList();

            var daily = Request(timeSeries.SetupDataRequest("VOD.L").WithView("BAR").WithInterval(CommonInterval.Daily).From(from).To(to));
            // The range is long enough that the bars must be split over more than one chunk.
            Assert.True(daily.Count > 1, "the bars come in several chunks");
            // The expected flags are false for every chunk but the final one; three chunks give
            // false, false, true.
            Assert.Equal(daily.Select((c, i) => i == daily.Count - 1), daily.Select(c => c.IsLast));
            var bars = daily.SelectMany(c => c.Records.ToBarRecords()).ToList();
            // Bars from all chunks, flattened in order, must have exactly the data's dates.
            Assert.Equal(file.Select(b => Date(b)), bars.Select(b => (DateTime)b["TIMESTAMP"]));
            // The expected side is built as double?[] to match the nullable bar fields, so the
            // arrays compare element by element.
            Assert.Equal(file.Select(b => new double?[] { (double)b[1], (double)b[2], (double)b[3], (double)b[4], (double)b[5] }),
                         bars.Select(b => new[] { b.Open, b.High, b.Low, b.Close, b.Volume }));
        }

        /// <summary>
        /// An unknown RIC gets NoSuchRic through the status callback and no data at all.
        /// </summary>
        [Fact]
        public void A_request_for_an_unknown_instrument_gets_its_error_status_and_no_data()
        {
            var status = new TaskCompletionSource<IRequestStatus>();
            int chunks = 0;
            // Interlocked keeps the count right whichever thread the data callback runs on.
            timeSeries.SetupDataRequest("NOSUCH.X").OnDataReceived(c => Interlocked.Increment(ref chunks))
                .OnStatusUpdated(s => status.TrySetResult(s)).CreateAndSend();

            var received = DesktopFixture.Wait(status.Task);
            Assert.Equal(RequestErrorType.NoSuchRic, received.Error);
            Assert.Equal("NOSUCH.X", received.Ric);
            // Read only after the status arrived.
            Assert.Equal(0, chunks);
        }

        [Fact]
        public void A_subscription_loads_its_points_then_updates_the_last_and_adds_new_ones_until_stopped()
        {
            // The data's last bar, the one the subscription is expected to start updating.
            var lastBar = FileBars("VOD.L").Last();
            var loaded = new TaskCompletionSource<DataChunk>();
            var updates = new BlockingCollection<IDataUpdate>();
            // Two points are loaded, and the loaded chunk and the later updates reach separate
            // callbacks.
            using (var subscription = timeSeries.SetupDataSubscription("VOD.L").WithNumberOfPoints(2)
                       .OnDataReceived(c => loaded.TrySetResult(c)).OnDataUpdated(updates.Add).CreateAndStart())
            {
                // The last loaded bar must close at the data's last close.
                Assert.Equal((double)lastBar[4], DesktopFixture.Wait(loaded.Task).Records.ToBarRecords().Last().Close);

                var received = new List<IDataUpdate>();
                for (int i = 0; i < 3; i++)
                {
                    IDataUpdate update;
                    // Each of the three updates must come within the fixture timeout.
                    Assert.True(updates.TryTake(out update, DesktopFixture.Timeout), "no update came");
                    received.Add(update);
                }
                // Expected pattern: two updates to the last loaded point, then a new point.
                Assert.Equal(new[] { UpdateType.ExistingPoint, UpdateType.ExistingPoint, UpdateType.NewPoint }, received.Select(u => u.UpdateType));
                Assert.Equal(Date(lastBar), received[0].Records.ToBarRecords().Single()["TIMESTAMP"]);
                // The new point is dated one day after the data's last bar.
                Assert.Equal(Date(lastBar).AddDays(1), received[2].Records.ToBarRecords().Single()["TIMESTAMP"]);

                subscription.Stop();
                while (updates.TryTake(out _, 100)) { }   // one may have been on its way
                // One second with no update counts as stopped.
                Assert.False(updates.TryTake(out _, 1000), "updates go on after Stop");
            }
        }

        [Fact]
        public void The_view_list_is_the_bar_view_with_its_intervals_and_fields()
        {
            var views = new TaskCompletionSource<IEnumerable<View>>();
            timeSeries.GetViewList("VOD.L", v => views.TrySetResult(v));

            // The instrument must offer exactly one view.
            var view = DesktopFixture.Wait(views.Task).Single();
            Assert.Equal("BAR", view.Name);
            Assert.Equal(new[] { IntervalType.Daily, IntervalType.Weekly, IntervalType.Monthly, IntervalType.Quarterly, IntervalType.Yearly },
                         view.Intervals.Select(i => i.Type));
            // Every interval lists the same six fields in this order.
            Assert.All(view.Intervals, i => Assert.Equal(new[] { "OPEN", "HIGH", "LOW", "CLOSE", "VOLUME", "COUNT" }, i.Fields.Select(f => f.Name)));
        }

        [Fact]
        public void The_feed_list_is_the_data_files_feeds()
        {
            var feeds = new TaskCompletionSource<IEnumerable<Feed>>();
            timeSeries.GetFeedList(f => feeds.TrySetResult(f));

            var feed = DesktopFixture.Wait(feeds.Task).Single();
            // The one feed must equal this value, with all three flags set.
            Assert.Equal(new Feed("IDN", "Integrated Data Network", true, FeedFlags.Default | FeedFlags.Realtime | FeedFlags.Historic), feed);
        }
    }
}
