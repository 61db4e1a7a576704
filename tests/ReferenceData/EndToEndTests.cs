/*
 * Sends reference-data requests through the service from DesktopFixture.UpServices and blocks on
 * each callback through a TaskCompletionSource and DesktopFixture.Wait. One test converts ISINs to
 * RICs, including an unknown one; the other asks for a data table over two fiscal years. Expected
 * values are those the test data holds for the instruments asked for.
 */
using System.Linq;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.ReferenceData;
using Tests.EndToEnd;
using Xunit;

namespace Tests.ReferenceData
{
    // ReferenceData through DataServices.Instance, the UDAP HTTP request path and the desktop stand-in.
    [Collection("Desktop")]
    public class EndToEndTests
    {
        private readonly IDataServices services;

        public EndToEndTests(DesktopFixture desktop)
        {
            services = desktop.UpServices();
        }

        [Fact]
        public void SymbolsComeBackConvertedPerRequestedSymbolAndAnUnknownOneAsAnError()
        {
            var answer = new TaskCompletionSource<SymbolsResponse>();
            // The third ISIN is unknown: the response as a whole has no error, only its own entry
            // does.
            services.ReferenceData.RequestSymbols(new[] { "GB00BH4HKS39", "US5949181045", "XX0000000000" }, SymbolType.Isin, r => answer.TrySetResult(r));

            var response = DesktopFixture.Wait(answer.Task);
            Assert.False(response.HasError);
            Assert.Equal(new[] { "VOD.L" }, response["GB00BH4HKS39"].Rics);
            // BestMatch picks a single RIC out of the conversion result.
            Assert.Equal("MSFT.O", response["US5949181045"].BestMatch.Ric);
            Assert.True(response["XX0000000000"].HasError);
            Assert.Equal("Unknown symbol.", response["XX0000000000"].ErrorMessage);
        }

        [Fact]
        public void DataTableOverFiscalYearsComesBackAsTypedRowsPerInstrumentAndPeriod()
        {
            var answer = new TaskCompletionSource<DataTableResponse>();
            ((IDataTableService)services.ReferenceData)
                .SetupDataTableRequest(new[] { "VOD.L", "MSFT.O" }, new[] { "TR.Revenue", "TR.NetIncome" })
                .WithInterval().FiscalYear.FromYear(2021).To(2022)
                .Send(r => answer.TrySetResult(r));

            // TrySetResult in the callback completes the task that Wait blocks on.
            var response = DesktopFixture.Wait(answer.Task);
            Assert.False(response.HasError);
            // The period comes first as its own column, followed by the requested fields in
            // request order.
            Assert.Equal(new[] { "period", "TR.Revenue", "TR.NetIncome" }, response.ColumnHeaders.Select(h => h.FieldReference));
            var rows = response.Rows.ToList();
            // One row per instrument and period, instruments in request order and years ascending
            // within each.
            Assert.Equal(new[] { "VOD.L/FY2021", "VOD.L/FY2022", "MSFT.O/FY2021", "MSFT.O/FY2022" }, rows.Select(r => r.Instrument + "/" + r["period"].RawValue));
            // rows[3] is MSFT.O for FY2022, the last row.
            Assert.Equal(DataType.DoubleType, rows[3]["TR.NetIncome"].DataType);
            // Values are read from the first row (VOD.L, FY2021) and the last (MSFT.O, FY2022),
            // revenue then net income for each.
            Assert.Equal(new[] { 45045.0, 5302.4, 50050.0, 5787.6 }, new[] { rows[0]["TR.Revenue"], rows[0]["TR.NetIncome"], rows[3]["TR.Revenue"], rows[3]["TR.NetIncome"] }.Select(c => c.ToDouble()));
        }
    }
}
