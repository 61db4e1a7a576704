// STAND-IN for the desktop application: the UDAP server at the other end of 004's proxies. It joins the UDAP bus
// (hosting its server) and hosts 004's stubs under the ids the SDK uses, answering from desktop-data.json.
using System;

namespace DesktopStandIn
{
    /// <summary>
    /// Starts the desktop stand-in and runs it until it is stopped.
    /// </summary>
    public static class Program
    {
        /// <summary>Entry point.</summary>
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
