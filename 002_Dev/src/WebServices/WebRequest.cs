/*
 * Describes an outgoing web call and turns it into an IPC HttpRequestPayload. The dictionary of
 * additional values is split into parallel key and value arrays, and the body and query string are
 * copied unchanged. The WebService enum is mapped to HttpService through a static lookup table,
 * and any value missing from that table raises InvalidOperationException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.WebServices
{
    internal class WebRequest
    {
        public IDictionary<string, string> AdditionalValues { get; set; }

        public string Body { get; set; }

        public WebService DataService { get; set; }

        public string QueryString { get; set; }

        /// <summary>
        /// A null AdditionalValues becomes two empty arrays. Keys and Values come from the same
        /// unchanged dictionary, so index n of each array belongs to one pair, e.g. {a:1, b:2}
        /// gives [a, b] and [1, 2].
        /// </summary>
        internal HttpRequestPayload ToHttpRequestPayload() {
            var additionalValues = this.AdditionalValues ?? new Dictionary<string, string>();

            var payload = new HttpRequestPayload
            {
                AdditionalKeys = additionalValues.Keys.ToArray(),
                AdditionalValues = additionalValues.Values.ToArray(),
                Body = this.Body,
                QueryString = this.QueryString,
                Service = Convert(this.DataService)
            };

            return payload;
        }

        /// <summary>
        /// WebService.None maps to the zero value of HttpService rather than failing. Any
        /// WebService member without an entry here makes Convert throw.
        /// </summary>
        private static readonly IDictionary<WebService, HttpService> WebServiceToHttpService = new Dictionary<WebService, HttpService>
        {
            [WebService.DataCloud] = HttpService.DataCloud,
            [WebService.Udf] = HttpService.Udf,
            [WebService.None] = default(HttpService)
        };

        private static HttpService Convert(WebService inputValue) {
            HttpService result;
            if (!WebServiceToHttpService.TryGetValue(inputValue, out result)) {
                var errorMessage = string.Format(CultureInfo.InvariantCulture, "Data service {0} is unknown.", inputValue);
                throw new System.InvalidOperationException(errorMessage);
            }

            return result;
        }


    }
}
