namespace CyvaVio.Desktop.SDK.Tools
{
    using System;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>Test the associated Eikon application environment.</summary>
    internal class EikonEnvironment : IEikonEnvironment
    {
        private readonly string[] expectedProcessNames;

        /// <summary>Initializes a new instance of the <see cref="EikonEnvironment"/> class.</summary>
        public EikonEnvironment(string expectedProcessName, params string[] otherProcessNames)
        {
            if (expectedProcessName == null)
            {
                throw new ArgumentNullException("expectedProcessName");
            }

            expectedProcessNames = new[] { expectedProcessName }
                .Concat(otherProcessNames ?? Enumerable.Empty<string>()).ToArray();
        }

        /// <summary>Initializes a new instance of the <see cref="EikonEnvironment"/> class.</summary>
        public EikonEnvironment() : this(DataAccess.Properties.Settings.Default.EikonBoxProcessName,
                                         DataAccess.Properties.Settings.Default.EikonBoxNetProcessName)
        {
        }

        /// <summary>
        /// Determines if <c>Eikon/Eikon.exe</c> is running on the system.
        /// </summary>
        public bool IsEikonRunning()
        {
            var runningProcessNames = from process in Process.GetProcesses()
                                      select process.ProcessName;
            return runningProcessNames.Any(pn => expectedProcessNames.Contains(pn));
        }

        /// <summary>Determines if the current process is one of the expected processes.</summary>
        public bool IsRunningInEikonBox()
        {
            return expectedProcessNames.Contains(Process.GetCurrentProcess().ProcessName, StringComparer.InvariantCultureIgnoreCase);
        }
    }
}
