/*
 * Runs the command-line program as a separate dotnet process for each test, passing a verb and its
 * arguments, and compares its exit code and its output or error text with fixed strings. Run
 * bounds each process by Timeout and kills it, with its child processes, when it overruns.
 * AssertPrints expects exit code 0 and exactly the expected text followed by one newline.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.EikonConnect
{
    /// <summary>
    /// The verbs of EikonConnect, run as its users run it: its own process (dotnet EikonConnect.dll verb ...), its
    /// standard output read. View and TimeSeries go through the SDK to the desktop stand-in that the "Desktop"
    /// collection hosts on the bus.
    /// </summary>
    [Collection("Desktop")]
    public class EikonConnectTests
    {
        /// <summary>
        /// Bounds a whole process run, from start to exit.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        private static (int ExitCode, string Output, string Error) Run(params string[] args)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            // The first argument is the program's dll in the test output folder; the verb and its
            // arguments follow it.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "EikonConnect.dll"));
            foreach (string arg in args)
                start.ArgumentList.Add(arg);

            using (Process process = Process.Start(start))
            {
                // Both streams are read asynchronously before waiting, so a process that fills one
                // pipe cannot block on it while the test waits for it to exit.
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                if (!process.WaitForExit((int)Timeout.TotalMilliseconds))
                {
                    // Kill(true) ends the whole process tree, then Assert.Fail stops the test.
                    process.Kill(true);
                    Assert.Fail("EikonConnect did not end within " + Timeout + ".");
                }

                return (process.ExitCode, output.Result, error.Result);
            }
        }

        private static void AssertPrints(string expected, params string[] args)
        {
            var result = Run(args);
            // When the exit code is not zero, the standard error text becomes the failure message.
            Assert.True(result.ExitCode == 0, result.Error);
            Assert.Equal(expected + Environment.NewLine, result.Output);
        }

        [Theory]
        [InlineData("ba", "BARC.L!|%Barclays PLC%|!HSBA.L!|%HSBC Holdings PLC")]
        [InlineData("zzz", "")]
        public void Search_PrintsTheCodesFoundWithTheirNames(string text, string expected)
        {
            AssertPrints(expected, "Search", "EQUITY", text);
        }

        [Fact]
        public void View_PrintsTheViewsOfTheSeries()
        {
            AssertPrints("BAR!|%Bars!|%Open, high, low, close and volume of the trade price", "View", "VOD.L");
        }

        [Fact]
        public void View_OfAnUnknownRic_EndsTheProgramWithTheError()
        {
            var result = Run("View", "NOSUCH.X");
            Assert.NotEqual(0, result.ExitCode);
            // The program reports the failed read on standard error and ends with a non-zero exit
            // code.
            Assert.Contains("could not be read: NoSuchRic", result.Error);
        }

        [Fact]
        public void TimeSeries_PrintsTheBarsOfTheRange()
        {
            // VOD.L's daily bars of desktop-data.json: date, open, high, low, close, volume, then the stand-in's COUNT.
            AssertPrints(
                "2024-01-02!|%71.32!|%72.02!|%70.72!|%71.47!|%4524341!|%4524%|!"
                + "2024-01-03!|%70.94!|%71.44!|%69.18!|%69.75!|%1504966!|%1504%|!"
                + "2024-01-04!|%70.3!|%72.1!|%70.06!|%71.7!|%1147367!|%1147",
                "TimeSeries", "VOD.L", "BAR", "Daily", "2024-01-02", "2024-01-04");
        }
    }
}
