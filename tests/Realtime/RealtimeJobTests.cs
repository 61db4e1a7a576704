/*
 * Drives the realtime service from the shared DesktopFixture through snapshot requests, streaming
 * subscriptions, single-field requests and subscriptions, service and feed state, and error
 * reports for an unknown feed. Each test sends SDK callbacks into a BlockingCollection or
 * TaskCompletionSource so the test thread can block on them. Next waits for the first matching
 * item within DesktopFixture.Timeout, and AssertQuiet checks that delivery has stopped. The tests
 * share the fixture through the "Desktop" collection, so xUnit runs them one after another and not
 * in parallel.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.Realtime;
using Tests.EndToEnd;
using Xunit;

namespace Tests.Realtime
{
    /// <summary>Realtime jobs through DataServices.Instance.Realtime against the desktop stand-in (values of desktop-data.json).</summary>
    [Collection("Desktop")]
    public class RealtimeJobTests
    {
        private readonly DesktopFixture desktop;
        /// <summary>
        /// Resolved from the fixture in the constructor; xUnit builds a new instance for each test,
        /// so each test fetches the service again.
        /// </summary>
        private readonly IRealtimeService realtime;

        public RealtimeJobTests(DesktopFixture desktop)
        {
            this.desktop = desktop;
            realtime = desktop.UpServices().Realtime;
        }

        /// <summary>The first item that matches, dropping the others; fails after the fixture's timeout.</summary>
        internal static T Next<T>(BlockingCollection<T> items, Func<T, bool> match = null)
        {
            // One deadline covers the whole loop, so skipping non-matching items does not extend
            // the wait; the time left is recomputed on every TryTake.
            var deadline = DateTime.UtcNow + DesktopFixture.Timeout;
            T item;
            // The time left is clamped to zero because TryTake throws for a negative TimeSpan
            // other than -1 ms. After the deadline, a zero wait still returns items that are
            // already queued, so the loop ends only when the collection is empty or an item
            // matches.
            while (items.TryTake(out item, deadline - DateTime.UtcNow > TimeSpan.Zero ? deadline - DateTime.UtcNow : TimeSpan.Zero))
                if (match == null || match(item))
                    return item;
            // Reached when nothing matching arrived in time; any non-matching items taken along
            // the way are gone for later calls too.
            throw new TimeoutException("The SDK did not deliver in time.");
        }

        /// <summary>Asserts that nothing arrives for a while (after what was already on its way).</summary>
        internal static void AssertQuiet<T>(BlockingCollection<T> items)
        {
            // The pause lets deliveries already in flight land; they are then drained, so the
            // final check sees only items that arrive afterwards.
            Thread.Sleep(100);
            while (items.TryTake(out _)) { }
            // Quiet means 700 ms without a single item; one late delivery fails the assertion.
            Assert.False(items.TryTake(out _, 700));
        }

        /// <summary>
        /// Snapshot for three RICs, one of them (NOPE.L) absent from the data: the image holds only
        /// the two known instruments, while the status callback reports all three, with NOPE.L
        /// Closed.
        /// </summary>
        [Fact]
        public void SnapshotRequestDeliversOneImageOfTheFileValuesAndAStatusPerInstrument()
        {
            var data = new BlockingCollection<IRealtimeUpdateDictionary>();
            var statuses = new BlockingCollection<InstrumentStateUpdate>();

            var request = realtime.SetupDataRequest("VOD.L", "BARC.L", "NOPE.L").WithFields("BID", "DSPLY_NAME").WithFeed("IDN")
                .OnDataReceived(data.Add).OnStatusReceived(statuses.Add).CreateAndSend();

            var image = Next(data);
            Assert.True(image.IsImage);
            // The keys are sorted before comparing, so the order the dictionary yields does not
            // matter.
            Assert.Equal(new[] { "BARC.L", "VOD.L" }, image.Keys.OrderBy(k => k));
            Assert.Equal(69.13m, image["VOD.L"]["BID"].Value.ToDecimal());
            Assert.Equal("BARCLAYS PLC", image["BARC.L"]["DSPLY_NAME"].Value.ToString());
            Assert.Equal(InstrumentState.Ok, image["VOD.L"].State);
            // Statuses arrive in no fixed order, so three are taken and keyed by Ric; a repeated
            // Ric makes ToDictionary throw, which also fails the test.
            var states = new[] { Next(statuses), Next(statuses), Next(statuses) }.ToDictionary(s => s.Ric, s => s.InstrumentState);
            Assert.Equal(InstrumentState.Ok, states["BARC.L"]);
            Assert.Equal(InstrumentState.Closed, states["NOPE.L"]);
            // A snapshot delivers once: nothing may follow the image.
            AssertQuiet(data);
            // Keeps the request reachable until the assertions are done, since the test never
            // reads it after creation.
            GC.KeepAlive(request);
        }

        /// <summary>
        /// Follows one subscription through its life: image, a streamed update, adding a RIC and
        /// field, removing the first ones, Stop, Start and Dispose.
        /// </summary>
        [Fact]
        public void SubscriptionStreamsUpdatesThatFollowAddRemoveStopAndStart()
        {
            var data = new BlockingCollection<IRealtimeUpdateDictionary>();
            using (var subscription = realtime.SetupDataSubscription("VOD.L").WithFields("BID").OnDataUpdated(data.Add).CreateAndStart())
            {
                var image = Next(data);
                Assert.True(image.IsImage);
                Assert.Equal(69.13m, image["VOD.L"]["BID"].Value.ToDecimal());
                // The second delivery is an update whose BID has moved from the image's 69.13 to
                // 69.14.
                Assert.Equal(69.14m, Next(data)["VOD.L"]["BID"].Value.ToDecimal());

                subscription.AddRic("BARC.L").AddField("ASK");
                // Updates for the old set may still arrive after AddRic, so Next skips items until
                // one carries BARC.L with ASK.
                Next(data, d => d.ContainsKey("BARC.L") && d["BARC.L"].ContainsKey("ASK"));
                subscription.RemoveRic("VOD.L").RemoveField("BID");
                // The same skipping for the removals: the first non-image update without VOD.L
                // must then hold ASK alone, as BID was removed.
                var update = Next(data, d => !d.IsImage && !d.ContainsKey("VOD.L"));
                Assert.Equal(new[] { "ASK" }, update["BARC.L"].Keys);
                // The delivery after that must still be limited to BARC.L.
                Assert.Equal(new[] { "BARC.L" }, Next(data).Keys);

                subscription.Stop();
                Assert.False(subscription.IsRunning);
                // AssertQuiet drains what was already on its way before checking that Stop ended
                // the stream.
                AssertQuiet(data);

                subscription.Start();
                // Start resumes for the RIC set as last changed, which still holds BARC.L.
                Assert.True(Next(data).ContainsKey("BARC.L"));
            }
            // Leaving the using block disposes the subscription, which must stop delivery as well.
            AssertQuiet(data);
        }

        /// <summary>
        /// Covers the single-value shortcuts: Request reads one field once, Subscribe streams it,
        /// and a request for an unknown RIC reports Closed with an empty value.
        /// </summary>
        [Fact]
        public void SingleValuesStreamTheFieldOfTheFileUntilCancelledOrStopped()
        {
            var requested = new BlockingCollection<SingleFieldValue>();
            var subscribed = new BlockingCollection<SingleFieldValue>();
            var unknown = new BlockingCollection<SingleFieldValue>();
            var request = realtime.Request("VOD.L", "BID", requested.Add);
            var missing = realtime.Request("NOPE.L", "BID", unknown.Add);
            using (var subscription = realtime.Subscribe("BARC.L", "ASK", subscribed.Add))
            {
                var value = Next(requested);
                // The tuple compares all four properties in one assertion and shows them together
                // when it fails.
                Assert.Equal(("VOD.L", "BID", InstrumentState.Ok, 69.13m), (value.Ric, value.Field, value.Status, value.ToDecimal()));
                // Subscribed values come in order: first 150.16, then the update to 150.17.
                Assert.Equal(150.16m, Next(subscribed).ToDecimal());
                Assert.Equal(150.17m, Next(subscribed).ToDecimal());
                var nothing = Next(unknown);
                Assert.Equal(InstrumentState.Closed, nothing.Status);
                Assert.True(nothing.IsEmpty);

                // Cancel ends the one-off request and Stop the subscription; both streams must
                // then stay quiet.
                request.Cancel();
                subscription.Stop();
                AssertQuiet(requested);
                AssertQuiet(subscribed);

                subscription.Start();
                // After Start the subscription delivers again for the same field.
                Assert.Equal("ASK", Next(subscribed).Field);
            }
            // Keeps the request for the unknown RIC reachable until the end, since it is never
            // used after its value arrived.
            GC.KeepAlive(missing);
        }

        [Fact]
        public void ServiceInformationAndFeedsComeFromTheDesktop()
        {
            // Services are reset so the listeners below can be attached before Initialize runs.
            desktop.ResetServices();
            var services = DataServices.Instance;
            var feeds = new BlockingCollection<FeedInformation>();
            var up = new TaskCompletionSource<ServiceState>();
            services.Realtime.OnFeedStateChanged(feeds.Add);
            // The event may fire several times; the task completes once State reads Up, and
            // TrySetResult ignores later calls.
            services.Realtime.ServiceInformationChanged += (s, e) => { if (services.Realtime.ServiceInformation.State == ServiceState.Up) up.TrySetResult(ServiceState.Up); };

            services.Initialize(DesktopFixture.AppCode);

            DesktopFixture.Wait(up.Task);
            // Feed reports are filtered to the one whose aliases include Q.
            var feed = Next(feeds, f => f.Aliases.Contains("Q"));
            Assert.Equal(("IDN", FeedState.Up), (feed.Name, feed.State));
            // Assert.Single also checks that the service lists exactly one feed, equal to the one
            // reported.
            Assert.Equal(feed, Assert.Single(services.Realtime.Feeds));
        }

        /// <summary>
        /// Each of the three job kinds is aimed at the feed NOFEED and must report SubscribeFailed
        /// through its own error callback.
        /// </summary>
        [Fact]
        public void AnUnknownFeedReachesTheErrorCallbackOfEachJob()
        {
            var errors = new BlockingCollection<string>();
            var request = realtime.SetupDataRequest("VOD.L").WithField("BID").WithFeed("NOFEED")
                .OnDataReceived(d => { }).OnError(e => errors.Add("request " + e.Type)).CreateAndSend();
            var subscription = realtime.SetupDataSubscription("VOD.L").WithField("BID").WithFeed("NOFEED")
                .OnDataUpdated(d => { }).OnError(e => errors.Add("subscription " + e.Type)).CreateAndStart();
            var single = realtime.Request("VOD.L", "BID", "NOFEED", v => { }, e => errors.Add("single " + e.Type));

            Assert.Equal(
                new[] { "request SubscribeFailed", "single SubscribeFailed", "subscription SubscribeFailed" },
                new[] { Next(errors), Next(errors), Next(errors) }.OrderBy(e => e));
            // Keeps all three jobs reachable until the errors have been checked.
            GC.KeepAlive(new object[] { request, subscription, single });
        }
    }
}
