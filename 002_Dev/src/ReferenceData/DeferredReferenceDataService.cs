using CyvaVio.Desktop.SDK.DataAccess.WebServices;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// The reference data service users get: built on the deferred web request service, so requests made before the
    /// client cookie is known are queued until <see cref="ReferenceDataService.InitializeAsync"/>.
    /// </summary>
    internal class DeferredReferenceDataService : ReferenceDataService
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeferredReferenceDataService"/> class.
        /// </summary>
        /// <param name="webRequestService">The deferred web request service the requests go through.</param>
        /// <param name="symbologyService">The symbology service.</param>
        /// <param name="dataTableService">The data table service.</param>
        public DeferredReferenceDataService(IWebRequestService webRequestService, ISymbologyService symbologyService, IDataTableService dataTableService)
            : base(webRequestService, symbologyService, dataTableService)
        {
        }

        #endregion
    }
}
