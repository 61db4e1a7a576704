/*
 * Checks each metadata call of the TimeSeries service against the "metadata" section of the test
 * data read through DesktopData.Root. Get turns a method's result and error callbacks into one
 * TaskCompletionSource. As a result, an error report fails the test with its type and message
 * instead of leaving it waiting. Lists are compared in order, so the service must return items in
 * the order the data lists them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata;
using DesktopStandIn;
using Newtonsoft.Json.Linq;
using Tests.EndToEnd;
using Xunit;

namespace Tests.TimeSeries
{
    /// <summary>Feed and instrument metadata through DataServices against the desktop stand-in's "metadata".</summary>
    [Collection("Desktop")]
    public class EndToEndMetadataTests
    {
        private readonly IMetadataService metadata;

        public EndToEndMetadataTests(DesktopFixture desktop)
        {
            metadata = desktop.UpServices().TimeSeries.Metadata;
        }

        private static IEnumerable<string> File(string section, string key)
        {
            // Reads one string property of each item in a metadata section, in the data's order.
            return DesktopData.Root["metadata"][section].Select(item => (string)item[key]);
        }

        /// <summary>Calls a metadata method and waits for its result.</summary>
        private static T Get<T>(Action<Action<T>, Action<TimeSeriesError>> call)
        {
            var result = new TaskCompletionSource<T>();
            // The first callback to fire decides the task; TrySetResult and TrySetException ignore
            // anything after it.
            call(r => result.TrySetResult(r), e => result.TrySetException(new Exception(e.Type + " " + e.Message)));
            return DesktopFixture.Wait(result.Task);
        }

        [Fact]
        public void The_feed_lists_are_the_data_files_currencies_exchanges_timezones_and_units()
        {
            var currencies = Get<IEnumerable<Currency>>((r, e) => metadata.GetCurrencies(r, e)).ToList();
            Assert.Equal(File("currencies", "shortName"), currencies.Select(c => c.ShortName));
            var penny = currencies.Single(c => c.ShortName == "GBp");
            // GBp must carry a Fraction relation with 100 and 1 and have GBP as its base currency.
            Assert.Equal(new CurrencyRelation(CurrencyRelationType.Fraction, 100, 1), penny.Relation);
            Assert.Equal("GBP", penny.BaseCurrency);

            var exchanges = Get<IEnumerable<Exchange>>((r, e) => metadata.GetExchanges("IDN", r, e));
            // Exchanges are asked for the IDN feed and compared by suffix.
            Assert.Equal(File("exchanges", "suffix"), exchanges.Select(x => x.Suffix));

            var timezones = Get<IEnumerable<Timezone>>((r, e) => metadata.GetTimezones(r, e)).ToList();
            Assert.Equal(File("timezones", "shortName"), timezones.Select(t => t.ShortName));
            // Offsets are compared as the integers given, in the data's order.
            Assert.Equal(new[] { 0, -300 }, timezones.Select(t => t.GmtOffset));
            // timezones[1] is the second listed zone, the only one whose summer start is checked.
            Assert.Equal(new DateTime(2024, 3, 10, 7, 0, 0), timezones[1].SummerStart);

            var units = Get<IEnumerable<Unit>>((r, e) => metadata.GetUnits(r, e));
            Assert.Equal(File("units", "longName"), units.Select(u => u.LongName));
            Assert.Equal(new[] { UnitCategory.Unit, UnitCategory.Percent, UnitCategory.Unit }, units.Select(u => u.Category));
        }

        [Fact]
        public void An_instruments_metadata_comes_from_its_exchange_and_the_data_file_and_an_unknown_one_gets_an_error()
        {
            var common = Get<CommonMetadata>((r, e) => metadata.GetCommonData("VOD.L", r, e));
            // One array compares five properties of the common data at once.
            Assert.Equal(new[] { "VOD.L", "LSE", "GBp", "GMT", "IDN" }, new[] { common.RicName, common.Exchange, common.Currency, common.TimeZone, common.Feed });
            Assert.Equal(InstrumentType.Cash, common.InstrumentType);

            var sessions = Get<IEnumerable<TradingSession>>((r, e) => metadata.GetTradingSessions("VOD.L", r, e)).ToList();
            Assert.Equal(new[] { "Pre-open", "Trading" }, sessions.Select(s => s.PhaseName));
            // Only the time of day of ToTime is compared, so its date part may be anything.
            Assert.Equal(new TimeSpan(16, 30, 0), sessions[1].ToTime.TimeOfDay);
            // The second session runs Monday to Friday.
            Assert.Equal(new DayRange(DayOfWeek.Monday, DayOfWeek.Friday), sessions[1].Days);

            var holidays = Get<IEnumerable<Holiday>>((r, e) => metadata.GetHolidays("VOD.L", r, e));
            // Holidays come from the LSE entry, the exchange the common data above reports for
            // VOD.L.
            var lse = DesktopData.Root["metadata"]["exchanges"].First(x => (string)x["shortName"] == "LSE");
            Assert.Equal(lse["holidays"].Select(h => DateTime.Parse((string)h)), holidays.Select(h => h.Start));

            // Single requires exactly one economic data set for the instrument.
            var economic = Get<IEnumerable<EconomicData>>((r, e) => metadata.GetEconomicData("VOD.L", r, e)).Single();
            Assert.Equal(EconomicDataPeriodicity.Monthly, economic.Periodicity);
            Assert.Equal(File("econData", "agencyName"), economic.Agencies.Select(a => a.Name));

            var factors = Get<IEnumerable<ConversionFactor>>((r, e) => metadata.GetConversionFactors("VOD.L", r, e));
            // Factors and their source unit types are compared in order.
            Assert.Equal(new[] { 1000.0, 0.001 }, factors.Select(f => f.Factor));
            Assert.Equal(new[] { 3, 1 }, factors.Select(f => f.SourceUnitType));

            var error = new TaskCompletionSource<TimeSeriesError>();
            // The data callback does nothing; only the error completes this task.
            metadata.GetCommonData("NOSUCH.X", c => { }, e => error.TrySetResult(e));
            Assert.Equal(RequestErrorType.NoSuchRic, DesktopFixture.Wait(error.Task).Type);
        }

        [Fact]
        public void A_batch_of_instrument_metadata_holds_every_kind_asked_for()
        {
            // The flags are combined with | so one batch asks for all five kinds.
            var all = InstrumentMetadataTypes.Common | InstrumentMetadataTypes.TradingSession | InstrumentMetadataTypes.Holiday
                      | InstrumentMetadataTypes.Economic | InstrumentMetadataTypes.ConversionFactor;
            var batch = Get<IRicMetadataResponse>((r, e) => metadata.BatchInstrumentMetadata("MSFT.O", all, r, e));

            // Single shows the batch holds exactly one common record, on NSQ for MSFT.O.
            Assert.Equal("NSQ", batch.CommonMetadata.Single().Exchange);
            Assert.Equal("Trading", batch.TradingSessions.Single().PhaseName);
            // Counts, not contents, are checked for holidays and conversion factors.
            Assert.Equal(4, batch.Holidays.Count());
            Assert.Single(batch.EconomicData);
            Assert.Equal(2, batch.ConversionFactors.Count());
        }
    }
}
