using System;
using System.Runtime.InteropServices;

namespace EikonConnect.Properties
{
    /// <summary>
    /// The console window of the program.
    /// </summary>
    public static class ConsoleWindow
    {
        #region Constants

        private const int StdInputHandle = -10;
        private const uint EnableQuickEditModeFlag = 0x0040;
        private const uint EnableExtendedFlags = 0x0080;

        #endregion

        #region Methods

        /// <summary>
        /// Turns the Quick Edit mode of the console on or off (with it on, a click in the window pauses the program).
        /// Off Windows there is no such mode and nothing is done.
        /// </summary>
        /// <param name="enable">True to turn it on, false to turn it off.</param>
        /// <returns>True if the mode was set.</returns>
        public static bool QuickEditMode(bool enable)
        {
            if (!OperatingSystem.IsWindows())
                return false;

            IntPtr handle = GetStdHandle(StdInputHandle);
            uint mode;
            if (!GetConsoleMode(handle, out mode))
                return false;

            mode = enable ? mode | EnableQuickEditModeFlag : mode & ~EnableQuickEditModeFlag;
            return SetConsoleMode(handle, mode | EnableExtendedFlags);
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GetStdHandle(int nStdHandle);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetConsoleMode(IntPtr hConsoleHandle, out uint lpMode);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetConsoleMode(IntPtr hConsoleHandle, uint dwMode);

        #endregion
    }
}
