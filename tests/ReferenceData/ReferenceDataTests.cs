using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess;
using CyvaVio.Desktop.SDK.DataAccess.ReferenceData;
using CyvaVio.Desktop.SDK.DataAccess.WebServices;
using CyvaVio.Eikon.Ipc;
using DesktopStandIn;
using ProtoBuf;
using Xunit;

namespace Tests.ReferenceData
{
    public class ReferenceDataTests
    {
        // The web layer below the SDK's web request services: answers each request with the desktop stand-in's answer.
        private sealed class StandInUdapService : IUdapService
        {
            /// <summary>
            /// Both lists grow by one entry per WebRequest call, in call order. The tests count
            /// them to learn how many requests reached the web layer and with which cookie.
            /// </summary>
            public readonly List<string> Cookies = new List<string>();
            public readonly List<string> Bodies = new List<string>();
#pragma warning disable 67
            /// <summary>
            /// These events exist only to satisfy the interface and are never raised, which is why
            /// warning 67 (unused event) is switched off around them.
            /// </summary>
            public event EventHandler<ServiceInformationChangedEventArgs> ServiceInformationChanged;
            public event EventHandler<DataServicesStateChangedEventArgs> DataServicesStateChanged;
#pragma warning restore 67
            /// <summary>
            /// Every member except WebRequest and Dispose throws NotSupportedException, so that
            /// exception in a test shows the SDK took a path these tests do not set up.
            /// </summary>
            public Task<AddClientResult> AddClient(string applicationCode, string clientVersion) { throw new NotSupportedException(); }
            public Task<ServiceStateResult> GetServiceState(string clientCookie, DataService service) { throw new NotSupportedException(); }
            public Task<bool> IsAlive() { throw new NotSupportedException(); }
            public Task Initialize(Action<IConnectionInformation> connectionCallback) { throw new NotSupportedException(); }
            public Task RemoveClient(string clientCookie) { throw new NotSupportedException(); }
            public void Dispose() { }

            public void WebRequest(string clientCookie, WebRequest httpRequest, Action<WebResponse> responseHandler)
            {
                Cookies.Add(clientCookie);
                Bodies.Add(httpRequest.Body);
                var payload = httpRequest.ToHttpRequestPayload();
                payload.RequestId = Guid.NewGuid().ToString();
                responseHandler(new WebResponse(ReferenceDataAnswers.Answer(payload)));
            }
        }

        // The desktop's UDAP service as the SDK's UdapService sees it: the listener attachment stays pending until the test completes it.
        private sealed class PendingListenerRawUdapService : IRawUdapService
        {
            /// <summary>
            /// SetHttpRequestListener hands out this task, which stays pending until the test calls
            /// SetResult. This is how the test holds the listener unattached.
            /// </summary>
            public readonly TaskCompletionSource<SetHttpRequestListenerResult> Attachment = new TaskCompletionSource<SetHttpRequestListenerResult>();
            /// <summary>
            /// A concurrent queue, because bodies may be enqueued from another thread once the
            /// attachment completes. The test polls it rather than reading it once.
            /// </summary>
            public readonly System.Collections.Concurrent.ConcurrentQueue<string> Sent = new System.Collections.Concurrent.ConcurrentQueue<string>();
            public Task<AddClientResult> AddClient(string appCode, string clientVersion, CyvaVio.Eikon.Ipc.Stubs.IRawUdapServiceCallback udapServiceCallback) { throw new NotSupportedException(); }
            public Task<AddClientResult> AddClient(string appCode, string clientVersion, CyvaVio.Eikon.Ipc.Stubs.IRawUdapServiceCallback udapServiceCallback, TimeSpan timeout) { throw new NotSupportedException(); }
            public Task RemoveClient(string clientCookie) { throw new NotSupportedException(); }
            public Task RemoveClient(string clientCookie, TimeSpan timeout) { throw new NotSupportedException(); }
            public Task<bool> IsAlive() { throw new NotSupportedException(); }
            public Task<bool> IsAlive(TimeSpan timeout) { throw new NotSupportedException(); }
            public Task<ServiceStateResult> GetServiceState(string clientCookie, DataService service) { throw new NotSupportedException(); }
            public Task<ServiceStateResult> GetServiceState(string clientCookie, DataService service, TimeSpan timeout) { throw new NotSupportedException(); }
            /// <summary>
            /// Only the body is recorded and no answer is ever produced, so response handlers in
            /// the listener test never run.
            /// </summary>
            public void HttpRequest(string clientCookie, HttpRequestPayload requestPayload) { Sent.Enqueue(requestPayload.Body); }
            public Task<SetHttpRequestListenerResult> SetHttpRequestListener(string clientCookie, CyvaVio.Eikon.Ipc.Stubs.IRawHttpRequestCallback rawHttpRequestCallback) { return Attachment.Task; }
            public Task<SetHttpRequestListenerResult> SetHttpRequestListener(string clientCookie, CyvaVio.Eikon.Ipc.Stubs.IRawHttpRequestCallback rawHttpRequestCallback, TimeSpan timeout) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Reports UDAP as not running and is handed to the SDK's UdapService only as a placeholder
        /// connection. Initialize throws if it is called.
        /// </summary>
        private sealed class NoConnection : IConnection
        {
            public bool IsUdapRunning => false;
            public Task Initialize(Action<IConnectionInformation> connectionCallback) { throw new NotSupportedException(); }
            public void Dispose() { }
        }

        private static DataTableService StartedDataTableService(StandInUdapService udap)
        {
            var web = new WebRequestService(udap);
            web.InitializeAsync("cookie-dt");
            return new DataTableService(web);
        }

        /// <summary>
        /// Each entry picks a frequency and range on the interval setup. Its index is the first
        /// InlineData argument of the theory below. For example, entry 0
        /// (FiscalYear.From(3).ToNow()) is expected as Frq=FY;SDate=-3;EDate=0: relative counts
        /// become negative offsets and "now" becomes 0.
        /// </summary>
        private static readonly Func<IDataTableIntervalSetup, IDataTableRequestSetup>[] Intervals =
        {
            i => i.FiscalYear.From(3).ToNow(),
            i => i.CalendarYear.To(1).WithNumberOfPoints(4),
            i => i.FiscalYear.ToYear(2022).From(2020),
            i => i.FiscalQuarter.From(2015, Quarter.First).To(2016, Quarter.Fourth),
            i => i.FiscalQuarter.To(2016, Quarter.Second).WithNumberOfPoints(3),
            i => i.FiscalSemiAnnual.To(1).From(2),
            i => i.FiscalSemiAnnual.From(2015, SemiAnnual.Second).WithNumberOfPoints(2),
            i => i.CalendarYear.FromYear(2019).WithNumberOfPoints(2),
        };

        /// <summary>
        /// Entry 5 calls To(1) before From(2) yet still expects SDate=-2;EDate=-1, so parameter
        /// order in the output does not follow call order. Entry 7 starts from a field that already
        /// has parameters, and the interval parameters are appended inside its parentheses after a
        /// semicolon. Quarters print as 2015Q1 and half-years as 2015S2.
        /// </summary>
        [Theory]
        [InlineData(0, "TR.Revenue", "TR.Revenue(Frq=FY;SDate=-3;EDate=0)")]
        [InlineData(1, "TR.Revenue", "TR.Revenue(Frq=CY;EDate=-1;NbPoints=4)")]
        [InlineData(2, "TR.Revenue", "TR.Revenue(Frq=FY;SDate=2020;EDate=2022)")]
        [InlineData(3, "TR.Revenue", "TR.Revenue(Frq=FQ;SDate=2015Q1;EDate=2016Q4)")]
        [InlineData(4, "TR.Revenue", "TR.Revenue(Frq=FQ;EDate=2016Q2;NbPoints=3)")]
        [InlineData(5, "TR.Revenue", "TR.Revenue(Frq=FS;SDate=-2;EDate=-1)")]
        [InlineData(6, "TR.Revenue", "TR.Revenue(Frq=FS;SDate=2015S2;NbPoints=2)")]
        [InlineData(7, "FIN_STAT_SUMM.DBTTOT(SC=156;FPR=1)", "FIN_STAT_SUMM.DBTTOT(SC=156;FPR=1;Frq=CY;SDate=2019;NbPoints=2)")]
        public void IntervalChoicesBecomeTheRequestedFieldsParameters(int interval, string field, string expected)
        {
            var udap = new StandInUdapService();
            // Send gets an empty callback because only the outgoing request body is checked here.
            Intervals[interval](StartedDataTableService(udap).SetupDataTableRequest("VOD.L", field).WithInterval()).Send(r => { });

            // Single() also asserts that exactly one request was sent. The body is JSON whose
            // "fields" array holds the built field string first.
            var body = Newtonsoft.Json.Linq.JObject.Parse(udap.Bodies.Single());
            Assert.Equal(expected, (string)body["fields"][0]);
            Assert.Equal("cookie-dt", udap.Cookies.Single());
        }

        [Fact]
        public void SelectResponseValuesAreTypedFaultsAndBadStatusesAreErrors()
        {
            // A header row carries h=true and a field reference for each column, and one data row
            // holds a value for each type code. The first column holds the instrument.
            var select = new selectResponse();
            var header = new row();
            var types = new[] { valueType.s, valueType.i, valueType.f, valueType.d, valueType.b, valueType.c, valueType.t, valueType.n, valueType.r };
            var references = new[] { "instrument", "I", "F", "D", "B", "C", "T", "N", "R" };
            header.v.AddRange(references.Select(r => new value { Value = r + " label", r = r, h = true }));
            var data = new row();
            // Zip pairs each raw string with its type code: the empty string goes with n, to test
            // null, and "ref" goes with r.
            data.v.AddRange(new[] { "IBM.N", "7", "1.5", "2020-12-31", "true", "x", "01:30:00", "", "ref" }.Zip(types, (v, t) => new value { Value = v, t = t }));
            select.r.Add(header);
            select.r.Add(data);

            // Status 200 with a Base64 protobuf body is the success path that yields rows.
            var response = DataTableRequestFactory.ToDataTableResponse(new WebResponse(200, Base64(select)));

            var row = response.Rows.Single();
            Assert.Equal("IBM.N", row.Instrument);
            // The instrument column is left out of ColumnHeaders, so the headers are the
            // references after the first.
            Assert.Equal(references.Skip(1), response.ColumnHeaders.Select(h => h.FieldReference));
            Assert.Equal(7, row["I"].ToInt());
            Assert.Equal(1.5, row["F"].ToDouble());
            Assert.Equal(new DateTime(2020, 12, 31), row["D"].ToDateTime());
            Assert.True(row["B"].ToBool());
            Assert.Equal('x', row["C"].ToChar());
            // Type t parses "01:30:00" as a TimeSpan of 90 minutes.
            Assert.Equal(TimeSpan.FromMinutes(90), row["T"].ToTime());
            Assert.Equal(DataType.NullType, row["N"].DataType);
            Assert.Equal(DataType.StringType, row["R"].DataType);
            // An int-typed value asked for a DateTime throws InvalidCastException instead of
            // converting.
            Assert.Throws<InvalidCastException>(() => row["I"].ToDateTime());

            var faulty = new selectResponse();
            // The fault's snsCode becomes Error.Code and its Description value becomes
            // Error.Message, and the response has no rows.
            faulty.fault.Add(new BaseFault { Description = new Description { Value = "No such field" }, snapshotFault = new snapshotFault { snsCode = 404 } });
            var fault = DataTableRequestFactory.ToDataTableResponse(new WebResponse(200, Base64(faulty)));
            Assert.Equal(404, fault.Error.Code);
            Assert.Equal("No such field", fault.Error.Message);
            Assert.Empty(fault.Rows);

            // A non-200 status becomes an error carrying the status as its code. A 200 whose body
            // is not Base64 is also an error.
            var status = DataTableRequestFactory.ToDataTableResponse(new WebResponse(503, "Service unavailable"));
            Assert.Equal(503, status.Error.Code);
            Assert.True(DataTableRequestFactory.ToDataTableResponse(new WebResponse(200, "not base64!")).HasError);
        }

        [Fact]
        public void SymbolsRequestedBeforeStartAreSentOnStartAndKeyedByTheRequestedSymbol()
        {
            var udap = new StandInUdapService();
            // With the deferred services, requests made before InitializeAsync are held, so the
            // callback has not run yet.
            var web = new DeferredWebRequestService(udap);
            var service = new DeferredReferenceDataService(web, new SymbologyService(web), new DataTableService(web));
            SymbolsResponse response = null;

            // One ISIN has an answer and one does not. The keys are compared later in the same
            // lower case as requested.
            var request = service.RequestSymbols(new[] { "us5949181045", "XX0000000000" }, SymbolType.Isin, new[] { SymbolType.Ric, SymbolType.Ticker }, r => response = r);
            Assert.Null(response);

            service.InitializeAsync("cookie-sym");

            Assert.Equal("cookie-sym", udap.Cookies.Single());
            Assert.False(response.HasError);
            Assert.Equal(request.Symbols, response.RequestedSymbols);
            var msft = response["us5949181045"];
            Assert.Equal(new[] { "MSFT.O" }, msft.Rics);
            Assert.Equal(new[] { "MSFT" }, msft.Tickers);
            Assert.Equal("MSFT.O", msft.BestMatch.Ric);
            Assert.False(msft.HasError);
            // An unknown symbol is an error on its own entry while the response as a whole has no
            // error.
            Assert.True(response["XX0000000000"].HasError);

            response = null;
            service.RequestSymbols("VOD.L", SymbolType.Ric, SymbolType.Sedol, r => response = r).Cancel();
            service.RequestSymbols("VOD.L", SymbolType.Ric, SymbolType.Sedol, r => response = r);
            Assert.Equal("BH4HKS3", response["VOD.L"].Sedols.Single());
            // Three cookies are recorded: the request sent on start and one for each of the two
            // calls above, the cancelled one included.
            Assert.Equal(3, udap.Cookies.Count);
        }

        [Fact]
        public void WebRequestsWaitUntilTheResponseListenerIsAttached()
        {
            var raw = new PendingListenerRawUdapService();
            var udap = new CyvaVio.Desktop.SDK.DataAccess.UdapService(new NoConnection(), new Lazy<IRawUdapService>(() => raw), null);

            // Both requests are made while the listener attachment is still pending, so neither
            // may reach the raw service yet.
            udap.WebRequest("cookie", new WebRequest { Body = "first" }, r => { });
            udap.WebRequest("cookie", new WebRequest { Body = "second" }, r => { });
            Assert.Empty(raw.Sent);

            // Completing the attachment releases the held requests. SpinUntil waits up to 10
            // seconds because they may be sent on another thread.
            raw.Attachment.SetResult(new SetHttpRequestListenerResult());
            Assert.True(System.Threading.SpinWait.SpinUntil(() => raw.Sent.Count == 2, TimeSpan.FromSeconds(10)), "the requests were not sent");
            // The bodies are sorted before comparing, so the test checks that both were sent but
            // not the order they were sent in.
            Assert.Equal(new[] { "first", "second" }, raw.Sent.OrderBy(b => b));
        }

        /// <summary>
        /// Serializes with protobuf-net and Base64-encodes the bytes, the body form that
        /// ToDataTableResponse decodes for status 200.
        /// </summary>
        private static string Base64(selectResponse response)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, response);
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
