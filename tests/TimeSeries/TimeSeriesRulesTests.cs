/*
 * Checks the rules a time-series request builder enforces: which interval lengths are allowed, the
 * default number of points, the need for a RIC, and how trade filters are refused or ordered. It
 * also covers how the callback manager turns raw records into bar, trade and update objects and
 * buffers chunked responses. Each callback test registers handlers on an id and then feeds
 * reception events for that id in sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.Exceptions;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl;
using CyvaVio.Eikon.Ipc;
using Xunit;

namespace Tests.TimeSeries
{
    public class TimeSeriesRulesTests
    {
        /// <summary>
        /// The server factory sits behind a Lazy, so building requests here never creates or calls
        /// the scripted server.
        /// </summary>
        private static ITimeSeriesDataService NewDeferredService()
        {
            return new DeferredTimeSeriesDataService(new UpUdapService(),
                new Lazy<IRawTimeSeriesService>(() => new ScriptedTimeSeriesServer()), new SubscriptionWatchdog(60000));
        }

        [Fact]
        public void Request_setup_checks_interval_lengths_number_of_points_and_ric()
        {
            var service = NewDeferredService();
            var setup = service.SetupDataRequest("VOD.L");

            // Lengths are validated per interval type: a 2-day interval and a 7-minute interval
            // are both rejected as soon as WithInterval is called.
            Assert.Throws<TimeSeriesException>(() => setup.WithInterval(new Interval(IntervalType.Daily, 2)));
            Assert.Throws<TimeSeriesException>(() => setup.WithInterval(new Interval(IntervalType.Minute, 7)));
            // The named 5-minute intraday interval is stored as Minute with a length of 5.
            Assert.Equal(new Interval(IntervalType.Minute, 5), setup.WithInterval(CommonInterval.Intraday5Minutes).Create().Interval);
            // A point count of zero is refused with an ArgumentException rather than a
            // TimeSeriesException.
            Assert.Throws<ArgumentException>(() => setup.WithNumberOfPoints(0));
            // The missing RIC is caught only at Create, not when the setup is made.
            Assert.Throws<InvalidOperationException>(() => service.SetupDataRequest().Create());

            // 30 points by default, unless a date bounds the request; an explicit count wins.
            Assert.Equal(30, service.SetupDataRequest("VOD.L").Create().NumberOfPoints);
            // Here an end date with no count gives 0 points instead of the default 30.
            Assert.Equal(0, service.SetupDataRequest("VOD.L").To(new DateTime(2020, 1, 1)).Create().NumberOfPoints);
            Assert.Equal(5, service.SetupDataRequest("VOD.L").From(new DateTime(2020, 1, 1)).WithNumberOfPoints(5).Create().NumberOfPoints);
        }

        [Fact]
        public void Trade_filters_are_refused_on_bars_and_built_in_order_on_trades()
        {
            var service = NewDeferredService();

            // A venue filter on the default bar interval is refused at Create, while an
            // out-of-session filter is accepted.
            Assert.Throws<InvalidOperationException>(() => service.SetupDataRequest("VOD.L").WithFilter(f => f.VenueIn("XLON")).Create());
            service.SetupDataRequest("VOD.L").WithFilter(f => f.IncludeOutOfSessionRecords(false)).Create();

            // The filter list is read from DataRequestBase, which the public request type does not
            // expose.
            var request = (DataRequestBase)service.SetupDataRequest("VOD.L").WithInterval(CommonInterval.Trades)
                .WithFilter(f => f.IncludeOutOfSessionRecords(true).VenueIn("XLON", "XPAR").VenueNotIn("XPAR")
                                  .NumericValueOfField("TRDPRC_1").GreaterOrEqual(10))
                .Create();

            // The venue exclusion comes first regardless of call order. XPAR is dropped from the
            // included venues because VenueNotIn removes it. The minimum-value filter keeps the
            // field but has an empty StringValue, which leaves a trailing space.
            Assert.Equal(
                new[] { "ExcludeAllSources VENUEID ", "OutOfSessionRecords  ", "IncludeSource VENUEID XLON", "SetMinValue TRDPRC_1 " },
                request.RequestFilter.Filters.Select(f => f.FilterType + " " + f.Fact + " " + f.StringValue));
        }

        [Fact]
        public void Received_records_become_bars_and_trades_and_only_the_last_chunk_says_so()
        {
            var manager = new ServiceCallbackManager();
            var chunks = new List<DataChunk>();
            var updates = new List<IDataUpdate>();
            // Both callbacks share id 7; the reception type of each event decides which of them
            // fires.
            manager.RegisterDataReceivedCallback(7, chunks.Add, "VOD.L", TimezoneType.GMT);
            manager.RegisterDataUpdatedCallback(7, updates.Add, "VOD.L", TimezoneType.GMT);
            var day = new DateTime(2020, 1, 2);

            // The record carries double fields and one int field; a Load event makes a chunk that
            // is not last.
            manager.OnDataReceived(7, new[] { Records.Raw(day, new[] { "OPEN", "CLOSE", "VOLUME" }, new[] { 1.0, 2.0, 300.0 }, new[] { "COUNT" }, new[] { 4 }) },
                                   TSDataReceptionType.Load);
            // The trade record adds a string field, so all three value kinds are mapped.
            manager.OnDataReceived(7, new[] { Records.Raw(day, new[] { "TRDPRC_1", "COUNT" }, new[] { 5.5, 100.0 }, new[] { "PRDTCK_1" }, new[] { 1 },
                                                          new[] { "TAG" }, new[] { "x" }) },
                                   TSDataReceptionType.LoadLastChunk);
            manager.OnDataReceived(7, new[] { Records.Raw(day, new[] { "CLOSE" }, new[] { 3.0 }) }, TSDataReceptionType.UpdateNewPoint);
            manager.OnDataReceived(7, new[] { Records.Raw(day, new[] { "CLOSE" }, new[] { 3.5 }) }, TSDataReceptionType.Update);

            // Only the LoadLastChunk event sets IsLast, and the two update events add no chunks.
            Assert.Equal(new[] { false, true }, chunks.Select(c => c.IsLast));
            var bar = chunks[0].Records.ToBarRecords().Single();
            // HIGH was never sent, so it comes back as null rather than zero.
            Assert.Equal(new double?[] { 1.0, null, 2.0, 300.0 }, new[] { bar.Open, bar.High, bar.Close, bar.Volume });
            Assert.Equal(4, bar.Count);
            // With the GMT time zone, the timestamp is marked as UTC.
            Assert.Equal(DateTimeKind.Utc, ((DateTime)bar["TIMESTAMP"]).Kind);

            var trade = chunks[1].Records.ToTradeRecords().Single();
            Assert.Equal(5.5, trade.TradePrice);
            // COUNT becomes TradeVolume on a trade record, while on a bar it stays Count; a
            // PRDTCK_1 value of 1 reads as an Up tick.
            Assert.Equal(100.0, trade.TradeVolume);
            Assert.Equal(TickDirection.Up, trade.PriceTick);
            Assert.Equal("x", trade.Tag);

            // UpdateNewPoint maps to NewPoint and Update to ExistingPoint, in arrival order.
            Assert.Equal(new[] { UpdateType.NewPoint, UpdateType.ExistingPoint }, updates.Select(u => u.UpdateType));
            Assert.Equal(3.5, updates[1].Records.ToBarRecords().Single().Close);
        }

        [Fact]
        public void Response_buffer_holds_chunks_until_the_last_one()
        {
            var manager = new ServiceCallbackManager();
            var responses = new List<string[]>();
            // The handler gets one response for id 9 and records the feed names in order.
            manager.RegisterResponseCallback<Feed>(9, r => responses.Add(r.Data.Select(f => f.Name).ToArray()));

            manager.OnFeedsReceived(9, new[] { new TSFeedRecord { SourceId = "1", Name = "IDN" } }, TSDataReceptionType.Load);
            // A Load chunk is only buffered and does not call the handler yet.
            Assert.Empty(responses);

            manager.OnFeedsReceived(9, new[] { new TSFeedRecord { SourceId = "2", Name = "BCAST" } }, TSDataReceptionType.LastChunk);
            // The LastChunk event flushes the buffer as one response, earlier chunk first.
            Assert.Equal(new[] { "IDN", "BCAST" }, responses.Single());
        }
    }
}
