using System;
using System.IO;
using EikonConnect.Properties;
using Xunit;

namespace Tests.EikonConnect
{
    /// <summary>
    /// The verbs of EikonConnect, each run through Program.Main with its output captured. View and TimeSeries go
    /// through the SDK to the desktop stand-in of the "Desktop" collection.
    /// </summary>
    [Collection("Desktop")]
    public class EikonConnectTests
    {
        private static readonly object ConsoleLock = new object();

        private static string RunMain(params string[] args)
        {
            StringWriter output = new StringWriter();
            lock (ConsoleLock)
            {
                TextWriter previous = Console.Out;
                Console.SetOut(output);
                try
                {
                    typeof(EikonService).Assembly.EntryPoint.Invoke(null, new object[] { args });
                }
                finally
                {
                    Console.SetOut(previous);
                }
            }

            return output.ToString();
        }

        [Theory]
        [InlineData("ba", "BARC.L!|%Barclays PLC%|!HSBA.L!|%HSBC Holdings PLC")]
        [InlineData("no such instrument", "")]
        public void Search_PrintsTheCodesFoundWithTheirNames(string text, string expected)
        {
            Assert.Equal(expected + Environment.NewLine, RunMain("Search", "EQUITY", text));
        }

        [Fact]
        public void View_PrintsTheViewsOfTheSeries()
        {
            Assert.Equal("BAR!|%Bars!|%Open, high, low, close and volume of the trade price" + Environment.NewLine, RunMain("View", "VOD.L"));
        }

        [Fact]
        public void TimeSeries_PrintsTheBarsOfTheRange()
        {
            // VOD.L's daily bars of desktop-data.json: date, open, high, low, close, volume, then the stand-in's COUNT.
            Assert.Equal(
                "2024-01-02!|%71.32!|%72.02!|%70.72!|%71.47!|%4524341!|%4524%|!"
                + "2024-01-03!|%70.94!|%71.44!|%69.18!|%69.75!|%1504966!|%1504%|!"
                + "2024-01-04!|%70.3!|%72.1!|%70.06!|%71.7!|%1147367!|%1147" + Environment.NewLine,
                RunMain("TimeSeries", "VOD.L", "BAR", "Daily", "2024-01-02", "2024-01-04"));
        }
    }
}
