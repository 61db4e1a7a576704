using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata;
using CyvaVio.Eikon.Ipc;
using Xunit;

namespace Tests.TimeSeries
{
    public class TimeSeriesJobTests
    {
        private static async Task<T> Within<T>(Task<T> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(10))));
            return await task;
        }

        private static async Task<TimeSeriesDataService> StartAsync(TimeSeriesDataService service)
        {
            await Within(service.InitializeAsync("ts-" + Guid.NewGuid()).ContinueWith(t => t.Exception));
            Assert.Equal(CyvaVio.Desktop.SDK.DataAccess.Common.ServiceState.Up, service.ServiceInformation.State);
            return service;
        }

        [Fact]
        public async Task Data_request_made_before_the_service_is_up_is_sent_and_answered_once_it_is()
        {
            var server = new ScriptedTimeSeriesServer();
            server.Answer = (id, request) => server.Callback.OnDataReceived(id,
                new[] { Records.Raw(new DateTime(2020, 1, 2), new[] { "CLOSE" }, new[] { 42.0 }) }, TSDataReceptionType.LoadLastChunk);
            var service = new DeferredTimeSeriesDataService(new UpUdapService(), new Lazy<IRawTimeSeriesService>(() => server), new SubscriptionWatchdog(60000));
            var received = new TaskCompletionSource<DataChunk>();

            service.SetupDataRequest("VOD.L").WithFields("CLOSE").OnDataReceived(c => received.TrySetResult(c)).CreateAndSend();
            Assert.Empty(server.Requests);
            await StartAsync(service);

            var chunk = await Within(received.Task);
            Assert.True(chunk.IsLast);
            Assert.Equal(42.0, chunk.Records.ToBarRecords().Single().Close);
            var sent = (TSDataRequest)server.Requests.Single();
            Assert.Equal("VOD.L", sent.RIC);
            Assert.Equal(TSIntervalType.Daily, sent.Interval);
            Assert.Equal(30, sent.NumberOfPoints);
            Assert.True(sent.HasNullFromValue && sent.HasNullToValue);
            Assert.Equal(new[] { "CLOSE" }, sent.Facts);
        }

        [Fact]
        public async Task Metadata_and_view_requests_return_their_records_or_their_error()
        {
            var server = new ScriptedTimeSeriesServer();
            server.Answer = (id, request) =>
            {
                var asset = request as TSAssetRequest;
                if (asset != null && asset.RIC != "VOD.L")
                {
                    server.Callback.OnError(id, TSErrorType.NoSuchRic, "unknown RIC");
                }
                else if (asset != null)
                {
                    if (asset.AssetTypes.HasFlag(TSAssetType.Data))
                        server.Callback.OnAssetDataReceived(id, new TSAssetDataRecord { RicName = "VOD.L", Exchange = "LSE" }, TSDataReceptionType.LastChunk);
                    if (asset.AssetTypes.HasFlag(TSAssetType.Holidays))
                        server.Callback.OnAssetHolidayReceived(id, new[] { new TSAssetHolidayRecord { IsWholeDay = true, Type = TSHolidayType.User } }, TSDataReceptionType.LastChunk);
                }
                else if (request is TSAssetListRequest)
                {
                    server.Callback.OnAssetCurrencyReceived(id, new TSAssetCurrencyRecord { ShortName = "GBP" }, TSDataReceptionType.Load);
                    server.Callback.OnAssetCurrencyReceived(id, new TSAssetCurrencyRecord { ShortName = "EUR" }, TSDataReceptionType.LastChunk);
                }
                else if (request is TSViewListRequest)
                {
                    server.Callback.OnViewListReceived(id, new[]
                    {
                        new TSViewListRecord { ViewName = "BID", IntervalType = TSIntervalType.Daily, IntervalLength = 1, FactName = "CLOSE" },
                        new TSViewListRecord { ViewName = "BID", IntervalType = TSIntervalType.TAS, IntervalLength = 1, FactName = "TRDPRC_1" }
                    });
                }
            };
            var service = await StartAsync(new TimeSeriesDataService(new UpUdapService(), new Lazy<IRawTimeSeriesService>(() => server), new SubscriptionWatchdog(60000)));

            var holidays = new TaskCompletionSource<IEnumerable<Holiday>>();
            var error = new TaskCompletionSource<TimeSeriesError>();
            var batch = new TaskCompletionSource<IRicMetadataResponse>();
            var currencies = new TaskCompletionSource<IEnumerable<Currency>>();
            var views = new TaskCompletionSource<IEnumerable<View>>();
            service.Metadata.GetHolidays("VOD.L", h => holidays.TrySetResult(h));
            service.Metadata.GetHolidays("NONE.L", h => { }, e => error.TrySetResult(e));
            service.Metadata.BatchInstrumentMetadata("VOD.L", InstrumentMetadataTypes.Common | InstrumentMetadataTypes.Holiday, r => batch.TrySetResult(r), null);
            service.Metadata.GetCurrencies(c => currencies.TrySetResult(c));
            ((ITimeSeriesDataService)service).GetViewList("VOD.L", v => views.TrySetResult(v));

            Assert.Equal(HolidayType.User, (await Within(holidays.Task)).Single().Type);
            Assert.Equal(RequestErrorType.NoSuchRic, (await Within(error.Task)).Type);
            var both = await Within(batch.Task);
            Assert.Equal("LSE", both.CommonMetadata.Single().Exchange);
            Assert.True(both.Holidays.Single().IsWholeDay);
            Assert.Equal(new[] { "GBP", "EUR" }, (await Within(currencies.Task)).Select(c => c.ShortName));
            Assert.Equal(TSAssetListRequestType.Currency, server.Requests.OfType<TSAssetListRequest>().Single().Type);
            var view = (await Within(views.Task)).Single();
            Assert.Equal(new[] { IntervalType.Daily, IntervalType.Trades }, view.Intervals.Select(i => i.Type));
            Assert.Equal("TRDPRC_1", view.Intervals.Last().Fields.Single().Name);
        }
    }
}
