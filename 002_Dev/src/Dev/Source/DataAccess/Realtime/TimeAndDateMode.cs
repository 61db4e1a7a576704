using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Time and date mode
    /// </summary>
    [Serializable]
    public enum TimeAndDateMode
    {
        /// <summary>
        ///     Gets a value indicating an updated time and date field follows the Trading System, i.e. GMT minus one minute timestamp.
        /// </summary>
        GMT,
        /// <summary>
        ///     Gets a value indicating an updated DATE field follows the user’s local date.
        /// </summary>
        UserLocalDate,
        /// <summary>
        ///     Gets a value indicating an updated TIME field follows the user’s local time.
        /// </summary>
        UserLocalTime,  // When TIMACT = 1, DATACT must be zero.
        /// <summary>
        ///     Gets a value indicating updated TIME and DATE fields follow the user’s local time and date. 
        /// </summary>
        UserLocalTimeAndDate,
    }
}
