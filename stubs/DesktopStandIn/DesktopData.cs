// STAND-IN for the desktop application's market data: the data of the desktop stand-in (instruments with their fields, symbols, daily bars and fundamentals,
// chains, feeds), read from desktop-data.json beside the program.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace DesktopStandIn
{
    /// <summary>
    /// The stand-in's data file, loaded once.
    /// </summary>
    public static class DesktopData
    {
        private static readonly Lazy<JObject> root = new Lazy<JObject>(() =>
            JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "desktop-data.json"))));

        /// <summary>The whole file.</summary>
        public static JObject Root
        {
            get { return root.Value; }
        }

        /// <summary>The instrument with that RIC, or null.</summary>
        public static JObject FindInstrument(string ric)
        {
            foreach (JObject instrument in (JArray)Root["instruments"])
                if (string.Equals((string)instrument["ric"], ric, StringComparison.OrdinalIgnoreCase))
                    return instrument;
            return null;
        }
    }
}
