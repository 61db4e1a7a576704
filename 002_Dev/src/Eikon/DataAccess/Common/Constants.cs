namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    /// <summary>
    ///     This class contains the constants used within the data access.
    /// </summary>
    internal class Constants
    {
        internal const string DefaultFeed = "Q";
    }
}
