using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval;
using CyvaVio.Desktop.SDK.DataAccess.WebServices;
using CyvaVio.Udap.Ipc.Managed.Common;
using Newtonsoft.Json.Linq;
using ProtoBuf;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// Sends data table requests to DataCloud through the <see cref="IWebRequestService"/> and turns the answers into
    /// <see cref="DataTableResponse"/>s.
    /// Wire format (the desktop stand-in answers it, stubs/DesktopStandIn/ReferenceData/ReferenceDataAnswers.cs):
    /// <list type="bullet">
    /// <item>request: service <see cref="WebService.DataCloud"/>, JSON body
    /// <c>{"instruments":["IBM.N"],"fields":["TR.Revenue(Frq=FY;SDate=-3;EDate=0)"],"normalize":true}</c>;
    /// the interval settings, formatted by <see cref="DataTableIntervalSettingsFormatter"/>, are appended to each
    /// field's parameters;</item>
    /// <item>response: HTTP status 200 with the protobuf <see cref="selectResponse"/> in base64 as body (layout in
    /// <see cref="SelectResponseExtensions"/>); any other status is an error whose message is the body.</item>
    /// </list>
    /// </summary>
    internal class DataTableRequestFactory
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        private static readonly IDataTableIntervalSettingsFormatter Formatter = new DataTableIntervalSettingsFormatter();

        private readonly IWebRequestService webRequestService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTableRequestFactory"/> class.
        /// </summary>
        /// <param name="webRequestService">The web request service the requests go through.</param>
        public DataTableRequestFactory(IWebRequestService webRequestService)
        {
            Ensure.ArgumentNotNull(webRequestService, "webRequestService");
            this.webRequestService = webRequestService;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sends a data table request without interval.
        /// </summary>
        public IDataTableRequest RequestDataTable(Action<DataTableResponse> dataTableResponse, bool normalized, IEnumerable<string> instruments, IEnumerable<string> fields, CancellationTokenSource tokenSource)
        {
            return RequestDataTable(dataTableResponse, normalized, instruments, fields, null, tokenSource);
        }

        /// <summary>
        /// Sends a data table request over the given interval (null for none).
        /// </summary>
        public IDataTableRequest RequestDataTable(Action<DataTableResponse> dataTableResponse, bool normalized, IEnumerable<string> instruments, IEnumerable<string> fields, IDataTableIntervalSettings interval, CancellationTokenSource tokenSource)
        {
            var request = new DataTableRequest(instruments, fields, interval, tokenSource, normalized);

            webRequestService.WebRequest(ToWebRequest(request, interval), response =>
            {
                if (tokenSource.IsCancellationRequested)
                {
                    Logger.Debug(CultureInfo.InvariantCulture, m => m("Data table request cancelled; its response is dropped."));
                    return;
                }

                dataTableResponse(ToDataTableResponse(response));
            });

            return request;
        }

        #endregion

        #region Non-Public Methods

        internal static WebRequest ToWebRequest(IDataTableRequest request, IDataTableIntervalSettings interval)
        {
            var intervalParameters = interval != null ? interval.GetString(Formatter) : null;

            var body = new JObject
            {
                ["instruments"] = new JArray(request.Instruments),
                ["fields"] = new JArray(request.Fields.Select(f => WithParameters(f, intervalParameters))),
                ["normalize"] = request.IsNormalized
            };

            return new WebRequest { DataService = WebService.DataCloud, Body = body.ToString(Newtonsoft.Json.Formatting.None) };
        }

        internal static DataTableResponse ToDataTableResponse(WebResponse response)
        {
            if (response.StatusCode != 200)
            {
                return new DataTableResponse(response.StatusCode, response.Body);
            }

            try
            {
                using (var stream = new MemoryStream(Convert.FromBase64String(response.Body ?? string.Empty)))
                {
                    return Serializer.Deserialize<selectResponse>(stream).ToDataTableResponse();
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is ProtoException || ex is EndOfStreamException)
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("Unable to read the data table response."), ex);
                return new DataTableResponse(null, "Unable to read the data table response: " + ex.Message);
            }
        }

        private static string WithParameters(string field, string parameters)
        {
            if (string.IsNullOrEmpty(parameters))
            {
                return field;
            }

            return field.EndsWith(")", StringComparison.Ordinal)
                ? field.Substring(0, field.Length - 1) + ";" + parameters + ")"
                : field + "(" + parameters + ")";
        }

        #endregion
    }
}
