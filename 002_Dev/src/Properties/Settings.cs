namespace CyvaVio.Desktop.SDK.DataAccess.Properties
{
    /// <summary>
    ///     The application settings of the SDK: the process names of the Eikon desktop.
    /// </summary>
    internal sealed class Settings
    {
        /// <summary>
        ///     Gets the default settings.
        /// </summary>
        public static Settings Default { get; } = new Settings();

        /// <summary>
        ///     Gets the process name of the Eikon desktop.
        /// </summary>
        public string EikonBoxProcessName
        {
            get { return "Eikon"; }
        }

        /// <summary>
        ///     Gets the process name of the .NET host of the Eikon desktop.
        /// </summary>
        public string EikonBoxNetProcessName
        {
            get { return "EikonBox"; }
        }
    }
}
