/*
 * Public entry for data table requests, offered in two styles. RequestDataTable sends at once
 * through a DataTableRequestFactory built from the given web request service.
 * SetupDataTableRequest returns a fluent DataTableRequestSetup that shares that factory and
 * accepts further steps such as intervals. A single instrument or field is wrapped in a
 * one-element array, so the factory always receives sequences.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CyvaVio.Desktop.SDK.DataAccess.WebServices;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    internal class DataTableService : IDataTableService
    {
        /// <summary>
        /// One factory per service, shared by every direct request and every setup this service
        /// returns.
        /// </summary>
        private readonly DataTableRequestFactory dataTableRequestFactory;

        public DataTableService(IWebRequestService webRequestService)
		{
            dataTableRequestFactory = new DataTableRequestFactory(webRequestService);
        }

        /// <summary>
        /// normalized defaults to true and is passed through unchanged. The dataTableResponse
        /// callback is handed to the factory together with the request.
        /// </summary>
        public IDataTableRequest RequestDataTable(string instrument, string field, Action<DataTableResponse> dataTableResponse, bool normalized = true)
        {
            Ensure.ArgumentNotNull(instrument, "instrument");
            Ensure.ArgumentNotNull(field, "field");
            Ensure.ArgumentNotNull(dataTableResponse, "dataTableResponse");

			// Each call creates its own token source and passes it only to the factory, so no two
			// requests share one; the service keeps no reference to it.
			var tokenSource = new CancellationTokenSource();

            return dataTableRequestFactory.RequestDataTable(dataTableResponse, normalized, new[] {instrument}, new[] {field}, tokenSource);
        }

        public IDataTableRequest RequestDataTable(string instrument, IEnumerable<string> fields, Action<DataTableResponse> dataTableResponse, bool normalized = true)
        {
            Ensure.ArgumentNotNull(instrument, "instrument");
            Ensure.ArgumentNotNull(fields, "fields");
            Ensure.ArgumentNotNull(dataTableResponse, "dataTableResponse");

			var tokenSource = new CancellationTokenSource();

            return dataTableRequestFactory.RequestDataTable(dataTableResponse, normalized, new[] {instrument}, fields, tokenSource);
        }

        public IDataTableRequest RequestDataTable(IEnumerable<string> instruments, IEnumerable<string> fields, Action<DataTableResponse> dataTableResponse, bool normalized = true)
        {
            Ensure.ArgumentNotNull(instruments, "instruments");
            Ensure.ArgumentNotNull(fields, "fields");
            Ensure.ArgumentNotNull(dataTableResponse, "dataTableResponse");

			var tokenSource = new CancellationTokenSource();

			return dataTableRequestFactory.RequestDataTable(dataTableResponse, normalized, instruments, fields, tokenSource);
		}

        /// <summary>
        /// Arguments are checked first, then the instrument and the field are applied in that order
        /// on a new setup. The value returned is whatever WithField returns.
        /// </summary>
        public IDataTableRequestSetup SetupDataTableRequest(string instrument, string field)
        {
            Ensure.ArgumentNotNull(instrument, "instrument");
            Ensure.ArgumentNotNull(field, "field");

            return new DataTableRequestSetup(dataTableRequestFactory).WithInstrument(instrument).WithField(field);
        }

        public IDataTableRequestSetup SetupDataTableRequest(string instrument, IEnumerable<string> fields)
        {
            Ensure.ArgumentNotNull(instrument, "instrument");
            Ensure.ArgumentNotNull(fields, "fields");

            return new DataTableRequestSetup(dataTableRequestFactory).WithInstrument(instrument).WithFields(fields);
        }

        public IDataTableRequestSetup SetupDataTableRequest(IEnumerable<string> instruments, IEnumerable<string> fields)
        {
            Ensure.ArgumentNotNull(instruments, "instruments");
            Ensure.ArgumentNotNull(fields, "fields");

            return new DataTableRequestSetup(dataTableRequestFactory).WithInstruments(instruments).WithFields(fields);
        }

        /// <summary>
        /// Unlike the other overloads, this one checks and presets nothing; instruments and fields
        /// are left for the caller to add on the returned setup.
        /// </summary>
        public IDataTableRequestSetup SetupDataTableRequest()
        {
            return new DataTableRequestSetup(dataTableRequestFactory);
        }
    }
}
