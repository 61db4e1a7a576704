/*
 * Base for fluent interval steps. A step either holds its own settings or delegates to one child
 * part, and GetSettings follows that chain to its last part.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval
{
    class DataTableIntervalPart
    {
        public IDataTableIntervalSettings GetSettings()
        {
            // Once a child is added, this part's own Settings are ignored.
            if (part != null)
            {
                return part.GetSettings();
            }

            return Settings;
        }

        #region Non-Public Methods

        protected T AddPart<T>(T part)
            where T : DataTableIntervalPart
        {
            this.part = part;
            return part;
        }

        #endregion

        #region Non-Public Properties

        /// <summary>
        /// Derived steps write this, but only GetSettings reads it; it stays null until set.
        /// </summary>
        protected IDataTableIntervalSettings Settings { private get; set; }

        #endregion

        #region Private Fields

        private DataTableIntervalPart part;

        #endregion
    }
}
