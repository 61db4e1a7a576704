using System.Collections.Generic;
using CyvaVio.Desktop.SDK.DataAccess.ReferenceData;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    /// Data Table Service
    /// </summary>
    internal interface IDataTableService
    {
        #region Basic Data Table Requests

        /// <summary>
        /// Requests the data table.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="field">The field as displayed in a Data Table, e.g. &quot;FIN_STAT_SUMM.DBTTOT(SC=156;FPR=1)&quot;.</param>
        /// <param name="dataTableResponse">The data table response handler delegate.</param>
        /// <param name="normalized">if set to <c>true</c> [normalized].</param>
        /// <returns></returns>
        IDataTableRequest RequestDataTable(string instrument, string field, System.Action<DataTableResponse> dataTableResponse, bool normalized = true);

        /// <summary>
        /// Requests the data table.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="fields">The fields as displayed in a Data Table, e.g. &quot;FIN_STAT_SUMM.DBTTOT(SC=156;FPR=1)&quot;.</param>
        /// <param name="dataTableResponse">The data table response handler delegate.</param>
        /// <param name="normalized">if set to <c>true</c> [normalized].</param>
        /// <returns></returns>
        IDataTableRequest RequestDataTable(string instrument, IEnumerable<string> fields, System.Action<DataTableResponse> dataTableResponse, bool normalized = true);

        /// <summary>
        /// Requests the data table.
        /// </summary>
        /// <param name="instruments">The instruments.</param>
        /// <param name="fields">The fields as displayed in a Data Table, e.g. &quot;FIN_STAT_SUMM.DBTTOT(SC=156;FPR=1)&quot;.</param>
        /// <param name="dataTableResponse">The data table response handler delegate.</param>
        /// <param name="normalized">if set to <c>true</c> [normalized].</param>
        /// <returns></returns>
        IDataTableRequest RequestDataTable(IEnumerable<string> instruments, IEnumerable<string> fields, System.Action<DataTableResponse> dataTableResponse, bool normalized = true);

        #endregion Basic Data Table Requests

        #region Setup

        /// <summary>
        /// Setups the data table request.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="field">The field as displayed in a Data Table, e.g. &quot;FIN_STAT_SUMM.DBTTOT(SC=156;FPR=1)&quot;.</param>
        /// <returns></returns>
        IDataTableRequestSetup SetupDataTableRequest(string instrument, string field);

        /// <summary>
        /// Setups the data table request.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="fields">The fields as displayed in a Data Table, e.g. &quot;FIN_STAT_SUMM.DBTTOT(SC=156;FPR=1)&quot;.</param>
        /// <returns></returns>
        IDataTableRequestSetup SetupDataTableRequest(string instrument, IEnumerable<string> fields);

        /// <summary>
        /// Setups the data table request.
        /// </summary>
        /// <param name="instruments">The instruments.</param>
        /// <param name="fields">The fields as displayed in a Data Table, e.g. &quot;FIN_STAT_SUMM.DBTTOT(SC=156;FPR=1)&quot;.</param>
        /// <returns></returns>
        IDataTableRequestSetup SetupDataTableRequest(IEnumerable<string> instruments, IEnumerable<string> fields);

        /// <summary>
        /// Setups the data table request.
        /// </summary>
        /// <returns></returns>
        IDataTableRequestSetup SetupDataTableRequest();

        #endregion Setup
    }
}
