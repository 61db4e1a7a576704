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

        public DeferredReferenceDataService(IWebRequestService webRequestService, ISymbologyService symbologyService, IDataTableService dataTableService)
            : base(webRequestService, symbologyService, dataTableService)
        {
        }

        #endregion
    }
}
