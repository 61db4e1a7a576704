// STAND-IN for the desktop application: the UDAP server at the other end of 004's proxies. It joins the UDAP bus
// (hosting its server) and hosts 004's stubs under the ids the SDK uses, answering from desktop-data.json.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace DesktopStandIn
{
    /// <summary>
    /// Starts the desktop stand-in and runs it until it is stopped.
    /// </summary>
    public static class Program
    {
        /// <summary>Entry point: <c>DesktopStandIn [busName]</c>; runs until Ctrl+C or SIGTERM.</summary>
        public static int Main(string[] args)
        {
            var busName = args.Length > 0 ? args[0] : EikonBus.UdapBusName;
            using (var stopped = new ManualResetEventSlim(false))
            using (new DesktopHost(busName))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stopped.Set(); }))
            {
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped.Set(); };
                Console.WriteLine("Desktop stand-in running on bus {0}. Ctrl+C or SIGTERM stops it.", busName);
                stopped.Wait();
            }
            Console.WriteLine("Desktop stand-in stopped.");
            return 0;
        }
    }
}
