/*
 * Checks that a deferred time-series service holds data requests, including a cancellation, until
 * it is initialized, then forwards them to a scripted server in call order. StartAsync has to run
 * after the requests are queued, so the queue handles them instead of a live service.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl;
using CyvaVio.Eikon.Ipc;
using Xunit;

namespace Tests.TimeSeries
{
    public class TimeSeriesJobTests
    {
        /// <summary>
        /// Fails the test if the task is not done within ten seconds; awaiting it again afterwards
        /// rethrows any fault it ended with.
        /// </summary>
        private static async Task<T> Within<T>(Task<T> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(10))));
            return await task;
        }

        private static async Task<TimeSeriesDataService> StartAsync(TimeSeriesDataService service)
        {
            // The continuation returns a failed initialization's exception instead of throwing it,
            // so a failure shows up in the state check below; a fresh name for each call keeps
            // services apart.
            await Within(service.InitializeAsync("ts-" + Guid.NewGuid()).ContinueWith(t => t.Exception));
            Assert.Equal(CyvaVio.Desktop.SDK.DataAccess.Common.ServiceState.Up, service.ServiceInformation.State);
            return service;
        }

        [Fact]
        public async Task Data_requests_made_or_cancelled_before_the_service_is_up_are_sent_once_it_is()
        {
            var server = new ScriptedTimeSeriesServer();
            server.Answer = (id, request) => server.Callback.OnDataReceived(id,
                new[] { Records.Raw(new DateTime(2020, 1, 2), new[] { "CLOSE" }, new[] { 42.0 }) }, TSDataReceptionType.LoadLastChunk);
            var service = new DeferredTimeSeriesDataService(new UpUdapService(), new Lazy<IRawTimeSeriesService>(() => server), new SubscriptionWatchdog(60000));
            var received = new TaskCompletionSource<DataChunk>();

            service.SetupDataRequest("BARC.L").CreateAndSend().Cancel();   // no client cookie yet
            service.SetupDataRequest("VOD.L").WithFields("CLOSE").OnDataReceived(c => received.TrySetResult(c)).CreateAndSend();
            // Nothing reaches the server before StartAsync.
            Assert.Empty(server.Requests);
            await StartAsync(service);

            var chunk = await Within(received.Task);
            Assert.True(chunk.IsLast);
            Assert.Equal(42.0, chunk.Records.ToBarRecords().Single().Close);
            // Queued work replays in call order: the cancelled request is still sent before its
            // cancel, which the server records as a plain string.
            Assert.Equal(new[] { "BARC.L", "cancel", "VOD.L" }, server.Requests.Select(r => r as string ?? ((TSDataRequest)r).RIC));
            var sent = (TSDataRequest)server.Requests.Last();
            Assert.Equal("VOD.L", sent.RIC);
            // With no interval, count or dates set, the request goes out as daily, 30 points, with
            // both bounds at DateTime.MaxValue.
            Assert.Equal(TSIntervalType.Daily, sent.Interval);
            Assert.Equal(30, sent.NumberOfPoints);
            Assert.Equal(new[] { DateTime.MaxValue, DateTime.MaxValue }, new[] { sent.From, sent.To });
            Assert.Equal(new[] { "CLOSE" }, sent.Facts);
        }
    }
}
