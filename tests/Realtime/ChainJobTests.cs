/*
 * End-to-end tests of chain jobs on the realtime service of DesktopFixture's desktop. They cover
 * one-off GetChain requests, chain subscriptions, and data-from-chain subscriptions that subscribe
 * to the fields of each constituent. Callbacks feed TaskCompletionSources or BlockingCollections,
 * and the test thread waits on them through DesktopFixture.Wait or the Next helpers of
 * RealtimeJobTests. Some tests change a chain on the hosted desktop through the client's Chain
 * object, found by the TimeSeries service's cookie, then wait for the matching chunk.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.Realtime;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;
using CyvaVio.Eikon.Ipc;
using Tests.EndToEnd;
using Xunit;
using static Tests.Realtime.RealtimeJobTests;

namespace Tests.Realtime
{
    /// <summary>Chain jobs through DataServices.Instance.Realtime against the chains of desktop-data.json.</summary>
    [Collection("Desktop")]
    public class ChainJobTests
    {
        private readonly DesktopFixture desktop;
        private readonly IRealtimeService realtime;

        public ChainJobTests(DesktopFixture desktop)
        {
            this.desktop = desktop;
            // UpServices reuses the shared instance when it is up, and otherwise starts a new one.
            realtime = desktop.UpServices().Realtime;
        }

        /// <summary>
        /// Returns the first list handed on, then cancels the request so it stops running once the
        /// test has its answer.
        /// </summary>
        private ReadOnlyCollection<string> GetChain(string ric, bool includeHeader)
        {
            var constituents = new TaskCompletionSource<ReadOnlyCollection<string>>();
            var request = realtime.GetChain(ric, includeHeader, c => constituents.TrySetResult(c));
            var result = DesktopFixture.Wait(constituents.Task);
            request.Cancel();
            return result;
        }

        [Fact]
        public void GetChainReturnsTheConstituentsInPositionOrder()
        {
            Assert.Equal(new[] { "VOD.L", "BARC.L", "HSBA.L" }, GetChain("0#UKTEST.L", false));
            // With includeHeader set, the chain's own header comes before the constituents.
            Assert.Equal(new[] { ".UKBANKS", "BARC.L", "HSBA.L" }, GetChain("0#UKBANKS.L", true));
        }

        [Fact]
        public void GetChainKeepsTheListItHandedOnWhenTheChainChanges()
        {
            var constituents = new TaskCompletionSource<ReadOnlyCollection<string>>();
            var chunks = new BlockingCollection<ChainChunk>();
            // The request and the subscription run side by side; the subscription's chunks tell
            // the test when the change has reached the client.
            var request = realtime.GetChain("0#UKTEST.L", c => constituents.TrySetResult(c));
            using (realtime.SetupChainSubscription("0#UKTEST.L").OnDataUpdated(chunks.Add).CreateAndStart())
            {
                var handedOn = DesktopFixture.Wait(constituents.Task);
                // Waits for the complete first chunk, so the change below applies to a fully
                // delivered chain.
                Next(chunks, c => c.IsLast);
                var cookie = ((IInternalTimeSeriesService)DataServices.Instance.TimeSeries).ClientCookie;
                desktop.Host.UdapService.GetClient(cookie).Chain.ChangeChain("0#UKTEST.L",
                    new RawChainUpdateRecord { Link = "VOD.L", Position = 0, ChangeReason = ChangeType.Removed });
                Next(chunks, c => c.Updates.Any(u => u.Ric == "VOD.L"));
                Thread.Sleep(200);
                // After the removal has been delivered, plus a short pause for late callbacks, the
                // list handed on earlier still holds all three RICs.
                Assert.Equal(new[] { "VOD.L", "BARC.L", "HSBA.L" }, handedOn);
            }
            request.Cancel();
        }

        [Fact]
        public void ChainSubscriptionDeliversTheConstituentsAndALastChunk()
        {
            var chunks = new BlockingCollection<ChainChunk>();
            using (realtime.SetupChainSubscription("0#UKTEST.L").OnDataUpdated(chunks.Add).CreateAndStart())
            {
                // The first complete view comes as a last chunk with every constituent Added at
                // its position.
                var chunk = Next(chunks, c => c.IsLast);
                Assert.Equal(
                    new[] { "VOD.L@0 Added", "BARC.L@1 Added", "HSBA.L@2 Added" },
                    chunk.Updates.Select(u => u.Ric + "@" + u.Position + " " + u.UpdateType));
            }
        }

        [Fact]
        public void DataFromAChainDeliversTheFieldsOfItsConstituents()
        {
            var data = new BlockingCollection<IRealtimeUpdateDictionary>();
            var chains = new BlockingCollection<ChainWithDataChunk>();
            using (realtime.SetupDataFromChainSubscription("0#UKTEST.L").WithFields("BID", "ASK")
                .OnDataUpdated(data.Add).OnChainUpdated(chains.Add).CreateAndStart())
            {
                Assert.Equal(new[] { "VOD.L", "BARC.L", "HSBA.L" }, Next(chains, c => c.IsLast).Updates.Select(u => u.Ric));
                // The image holds one entry per constituent, keyed by RIC. The keys are sorted
                // because their order is not what is asserted.
                var image = Next(data, d => d.IsImage);
                Assert.Equal(new[] { "BARC.L", "HSBA.L", "VOD.L" }, image.Keys.OrderBy(k => k));
                Assert.Equal((150.12m, 150.16m), (image["BARC.L"]["BID"].Value.ToDecimal(), image["BARC.L"]["ASK"].Value.ToDecimal()));
                // The next delivery after the image is an update, not another image.
                Assert.False(Next(data).IsImage);
            }
        }

        [Fact]
        public void DataFromAChainFollowsItsChanges()
        {
            var data = new BlockingCollection<IRealtimeUpdateDictionary>();
            var chains = new BlockingCollection<ChainWithDataChunk>();
            using (realtime.SetupDataFromChainSubscription("0#UKTEST.L").WithField("BID")
                .OnDataUpdated(data.Add).OnChainUpdated(chains.Add).CreateAndStart())
            {
                Next(data, d => d.IsImage);
                var cookie = ((IInternalTimeSeriesService)DataServices.Instance.TimeSeries).ClientCookie;
                // A single change removes one constituent, changes another and adds a third.
                desktop.Host.UdapService.GetClient(cookie).Chain.ChangeChain("0#UKTEST.L",
                    new RawChainUpdateRecord { Link = "VOD.L", Position = 0, ChangeReason = ChangeType.Removed },
                    new RawChainUpdateRecord { Link = "AAPL.O", Position = 1, ChangeReason = ChangeType.Changed },
                    new RawChainUpdateRecord { Link = "MSFT.O", Position = 2, ChangeReason = ChangeType.Added });

                var chunk = Next(chains, c => c.Updates.Any(u => u.Ric == "MSFT.O"));
                Assert.Equal(new[] { "VOD.L Removed", "AAPL.O Changed", "MSFT.O Added" }, chunk.Updates.Select(u => u.Ric + " " + u.UpdateType));
                // The constituents that came in, AAPL.O and MSFT.O, get an image of their own.
                Assert.Equal(new[] { "AAPL.O", "MSFT.O" }, Next(data, d => d.IsImage).Keys.OrderBy(k => k));
                // A later update covers the constituents then subscribed, here AAPL.O, BARC.L and
                // MSFT.O, and does not include VOD.L.
                Assert.Equal(new[] { "AAPL.O", "BARC.L", "MSFT.O" }, Next(data, d => !d.IsImage && d.ContainsKey("MSFT.O")).Keys.OrderBy(k => k));
            }
        }

        [Fact]
        public void ChainErrorsReachTheErrorCallbackWithTheirType()
        {
            var errors = new BlockingCollection<string>();
            // By the expected error types, VOD.L yields NotAChain and 0#EMPTY.L yields Empty.
            var request = realtime.GetChain("VOD.L", c => errors.Add("constituents"), e => errors.Add("request " + e.Type));
            var subscription = realtime.SetupChainSubscription("0#EMPTY.L").OnDataUpdated(c => { }).OnError(e => errors.Add("subscription " + e.Type)).CreateAndStart();
            var fromChain = realtime.SetupDataFromChainSubscription("VOD.L").WithField("BID").OnDataUpdated(d => { })
                .OnError(e => errors.Add("from chain " + e.Type)).CreateAndStart();

            // Errors from the three jobs arrive in any order, so they are sorted before comparing.
            Assert.Equal(
                new[] { "from chain NotAChain", "request NotAChain", "subscription Empty" },
                new[] { Next(errors), Next(errors), Next(errors) }.OrderBy(e => e));
            // Disposed only after all errors have arrived, so the jobs stay referenced while the
            // test waits.
            subscription.Dispose();
            fromChain.Dispose();
            request.Cancel();
        }
    }
}
