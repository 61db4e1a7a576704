using System.Collections.Generic;
using System.Linq;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    ///     Represents the response from the DataCloud Proxy.
    /// </summary>    
    internal class DataTableResponse : Response
    {
        private readonly IEnumerable<DataTableHeader> columnHeaders;
        private readonly IEnumerable<DataRow> rows;

        /// <summary>
        ///     Parametrized constructor for the case response has an error.
        /// </summary>
        public DataTableResponse(int? errorCode, string errorDescription)
            : base(errorCode, errorDescription)
        {
            this.columnHeaders = new List<DataTableHeader>();
            this.rows = new DataRow[0];
        }

        /// <summary>
        ///     Parametrized constructor.
        /// </summary>
        public DataTableResponse(IEnumerable<DataTableHeader> columnHeaders, IEnumerable<DataRow> rows)
        {
            this.columnHeaders = columnHeaders != null ? columnHeaders.Where(h => h.FieldReference != "instrument").ToList() : new List<DataTableHeader>();
            this.rows = rows != null ? rows.ToList() : new List<DataRow>();
        }

        /// <summary>
        ///     Gets the collection of <see cref="DataTableHeader" /> objects.
        /// </summary>
        public IEnumerable<DataTableHeader> ColumnHeaders
        {
            get { return this.columnHeaders; }
        }

        /// <summary>
        ///     Gets the collection of <see cref="DataRow" /> objects.
        /// </summary>
        public IEnumerable<DataRow> Rows
        {
            get { return this.rows; }
        }        
    }
}
