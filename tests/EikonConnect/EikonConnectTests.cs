using System;
using System.IO;
using EikonConnect.Properties;
using Xunit;

namespace Tests.EikonConnect
{
    /// <summary>
    /// The verbs of EikonConnect, each run through Program.Main with its output captured.
    /// </summary>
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
    }
}
