using System.Collections.Generic;
using System.Linq;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// Turns the DataCloud <see cref="selectResponse"/> into a <see cref="DataTableResponse"/>.
    /// Layout: the row whose values are flagged <c>h</c> holds the column headers (<c>Value</c> = label,
    /// <c>r</c> = field reference, the first one being <c>instrument</c>); every other row is one data row whose
    /// values follow the headers by position, typed by <c>t</c>.
    /// </summary>
    internal static class SelectResponseExtensions
    {
        #region Public Methods

        /// <summary>
        /// Converts the response; a fault becomes an error response.
        /// </summary>
        public static DataTableResponse ToDataTableResponse(this selectResponse response)
        {
            var fault = response.fault.FirstOrDefault();
            if (fault != null)
            {
                var code = fault.snapshotFault != null ? fault.snapshotFault.snsCode : (int?)null;
                var description = fault.Description != null ? fault.Description.Value : null;
                return new DataTableResponse(code, string.IsNullOrEmpty(description) ? "DataCloud fault." : description);
            }

            var headerRow = response.r.FirstOrDefault(row => row.v.Count > 0 && row.v.All(v => v.h));
            var headers = headerRow == null
                ? new List<DataTableHeader>()
                : headerRow.v.Select(v => new DataTableHeader(string.IsNullOrEmpty(v.r) ? v.Value : v.r, v.Value)).ToList();

            var rows = response.r
                .Where(row => row != headerRow)
                .Select(row => new DataRow(ToCells(headers, row)))
                .ToList();

            return new DataTableResponse(headers, rows);
        }

        /// <summary>
        /// The <see cref="DataType"/> of a protobuf <see cref="valueType"/>; those without one (r, h, j) are strings.
        /// </summary>
        public static DataType ToDataType(this valueType type)
        {
            switch (type)
            {
                case valueType.n:
                    return DataType.NullType;
                case valueType.i:
                    return DataType.IntType;
                case valueType.f:
                    return DataType.DoubleType;
                case valueType.c:
                    return DataType.CharType;
                case valueType.b:
                    return DataType.BoolType;
                case valueType.d:
                    return DataType.DateType;
                case valueType.t:
                    return DataType.TimeSpanType;
                case valueType.m:
                    return DataType.DateTimeType;
                default:
                    return DataType.StringType;
            }
        }

        #endregion

        #region Non-Public Methods

        private static IDictionary<string, DataCell> ToCells(IList<DataTableHeader> headers, row row)
        {
            var cells = new Dictionary<string, DataCell>();
            for (var index = 0; index < row.v.Count && index < headers.Count; index++)
            {
                var value = row.v[index];
                cells[headers[index].FieldReference] = new DataCell(value.t == valueType.n ? null : value.Value, value.t.ToDataType());
            }

            return cells;
        }

        #endregion
    }
}
