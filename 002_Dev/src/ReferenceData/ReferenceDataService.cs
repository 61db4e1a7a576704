/*
 * Serves the reference data API by forwarding each symbol conversion call to the injected
 * symbology service, and each data table request or setup to the injected data table service,
 * without changing arguments or callbacks. It also tracks a ServiceInformation state that starts
 * as None. InitializeAsync initializes the web request service with the client cookie, then in a
 * continuation sets the state to Up and raises ServiceInformationChanged. The web request service
 * is used here only for that initialization, while the forwarded calls are handled entirely by the
 * two delegated services.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.WebServices;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// The reference data service: symbol conversion and data tables over the web request service.
    /// </summary>
    internal class ReferenceDataService : IInternalService, IReferenceDataService, IDataTableService
    {
        #region Fields

        /// <summary>
        /// One logger per class, used here only to trace state changes at debug level.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only InitializeAsync touches this service directly; the symbology and data table
        /// services are given their own reference and send their own requests.
        /// </summary>
        private readonly IWebRequestService webRequestService;
        private readonly ISymbologyService symbologyService;
        private readonly IDataTableService dataTableService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceDataService"/> class.
        /// </summary>
        /// <param name="webRequestService">The web request service the requests go through.</param>
        /// <param name="symbologyService">The symbology service.</param>
        /// <param name="dataTableService">The data table service.</param>
        public ReferenceDataService(IWebRequestService webRequestService, ISymbologyService symbologyService, IDataTableService dataTableService)
        {
            // All three dependencies are checked up front, so a missing one fails when the service
            // is built rather than on the first request that needs it.
            Ensure.ArgumentNotNull(webRequestService, "webRequestService");
            Ensure.ArgumentNotNull(symbologyService, "symbologyService");
            Ensure.ArgumentNotNull(dataTableService, "dataTableService");

            this.webRequestService = webRequestService;
            this.symbologyService = symbologyService;
            this.dataTableService = dataTableService;
            // The property is assigned directly rather than through SetServiceInformation, so no
            // event is raised; no handler can be attached before construction ends anyway.
            ServiceInformation = new ServiceInformation(ServiceState.None, "Reference data service is not initialized.");
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the <see cref="ServiceInformation"/> changes.
        /// </summary>
        public event EventHandler<ServiceInformationChangedEventArgs> ServiceInformationChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the service's information.
        /// </summary>
        public ServiceInformation ServiceInformation { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the web request service with the client cookie; the service is then up.
        /// </summary>
        public Task InitializeAsync(string clientCookie)
        {
            // The move to Up is chained with Then on DataAccessTaskScheduler.Instance, so the
            // debug log and ServiceInformationChanged run on that scheduler rather than on the
            // caller's thread; callers get the task Then returns, not the bare initialization
            // task.
            return webRequestService.InitializeAsync(clientCookie)
                .Then(t => SetServiceInformation(new ServiceInformation(ServiceState.Up, "Reference data service is running.")), DataAccessTaskScheduler.Instance);
        }

        /// <inheritdoc />
        public SymbolsRequest RequestSymbols(string symbol, SymbolType fromSymbolType, Action<SymbolsResponse> symbolsResponse)
        {
            // Each symbology overload is a plain pass-through, so choices such as the default
            // target type are left entirely to the injected symbology service.
            return symbologyService.RequestSymbols(symbol, fromSymbolType, symbolsResponse);
        }

        /// <inheritdoc />
        public SymbolsRequest RequestSymbols(IEnumerable<string> symbols, SymbolType fromSymbolType, Action<SymbolsResponse> symbolsResponse)
        {
            return symbologyService.RequestSymbols(symbols, fromSymbolType, symbolsResponse);
        }

        /// <inheritdoc />
        public SymbolsRequest RequestSymbols(string symbol, SymbolType fromSymbolType, SymbolType toSymbolType, Action<SymbolsResponse> symbolsResponse)
        {
            return symbologyService.RequestSymbols(symbol, fromSymbolType, toSymbolType, symbolsResponse);
        }

        /// <inheritdoc />
        public SymbolsRequest RequestSymbols(IEnumerable<string> symbols, SymbolType fromSymbolType, SymbolType toSymbolType, Action<SymbolsResponse> symbolsResponse)
        {
            return symbologyService.RequestSymbols(symbols, fromSymbolType, toSymbolType, symbolsResponse);
        }

        /// <inheritdoc />
        public SymbolsRequest RequestSymbols(IEnumerable<string> symbols, SymbolType fromSymbolType, IEnumerable<SymbolType> toSymbolTypes, Action<SymbolsResponse> symbolsResponse)
        {
            return symbologyService.RequestSymbols(symbols, fromSymbolType, toSymbolTypes, symbolsResponse);
        }

        /// <inheritdoc />
        public IDataTableRequest RequestDataTable(string instrument, string field, Action<DataTableResponse> dataTableResponse, bool normalized = true)
        {
            // Data table overloads pass their arguments straight through, including normalized,
            // whose default of true is the only value this class supplies.
            return dataTableService.RequestDataTable(instrument, field, dataTableResponse, normalized);
        }

        /// <inheritdoc />
        public IDataTableRequest RequestDataTable(string instrument, IEnumerable<string> fields, Action<DataTableResponse> dataTableResponse, bool normalized = true)
        {
            return dataTableService.RequestDataTable(instrument, fields, dataTableResponse, normalized);
        }

        /// <inheritdoc />
        public IDataTableRequest RequestDataTable(IEnumerable<string> instruments, IEnumerable<string> fields, Action<DataTableResponse> dataTableResponse, bool normalized = true)
        {
            return dataTableService.RequestDataTable(instruments, fields, dataTableResponse, normalized);
        }

        /// <inheritdoc />
        public IDataTableRequestSetup SetupDataTableRequest(string instrument, string field)
        {
            // The setup overloads return whatever setup object the data table service builds; this
            // class adds no state to it.
            return dataTableService.SetupDataTableRequest(instrument, field);
        }

        /// <inheritdoc />
        public IDataTableRequestSetup SetupDataTableRequest(string instrument, IEnumerable<string> fields)
        {
            return dataTableService.SetupDataTableRequest(instrument, fields);
        }

        /// <inheritdoc />
        public IDataTableRequestSetup SetupDataTableRequest(IEnumerable<string> instruments, IEnumerable<string> fields)
        {
            return dataTableService.SetupDataTableRequest(instruments, fields);
        }

        /// <inheritdoc />
        public IDataTableRequestSetup SetupDataTableRequest()
        {
            return dataTableService.SetupDataTableRequest();
        }

        #endregion

        #region Non-Public Methods

        private void SetServiceInformation(ServiceInformation serviceInformation)
        {
            // The state is logged before it is stored, so the log shows every transition,
            // including one with no subscribers.
            Logger.Debug(CultureInfo.InvariantCulture, m => m("Reference data service: {0}", serviceInformation.State));

            // The property is assigned before the event is raised, so a handler that reads
            // ServiceInformation instead of its event arguments still sees the new state.
            ServiceInformation = serviceInformation;
            // The delegate is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a null reference.
            var handler = ServiceInformationChanged;
            if (handler != null)
            {
                handler(this, new ServiceInformationChangedEventArgs(serviceInformation));
            }
        }

        #endregion
    }
}
