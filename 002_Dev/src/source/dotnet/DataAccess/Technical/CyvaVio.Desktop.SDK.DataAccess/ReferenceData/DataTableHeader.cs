namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    ///     Represents the content of a single table header.
    /// </summary>
    internal class DataTableHeader
    {
        private readonly string fieldReference;
        private readonly string label;

        /// <summary>
        ///     Parametrized constructor.
        /// </summary>
        /// <param name="fieldReference">Field reference of the header (e.g. TR.PriceClose).</param>
        /// <param name="label">Label of the column.</param>
        public DataTableHeader(string fieldReference, string label)
        {
            this.fieldReference = fieldReference ?? string.Empty;
            this.label = label ?? string.Empty;
        }

        /// <summary>
        ///     Gets the field reference of the header.
        /// </summary>
        public string FieldReference
        {
            get { return this.fieldReference; }
        }

        /// <summary>
        ///     Gets the label of the column.
        /// </summary>
        public string Label
        {
            get { return this.label; }
        }
    }
}
