using CyvaVio.Desktop.SDK.DataAccess.Common;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     Contract for the reference data service (symbol conversion).
    /// </summary>
    public interface IReferenceDataService : IService, ISymbologyService
    {
    }
}
