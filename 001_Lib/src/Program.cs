/*
 * Chooses a mode from the first command-line argument and prints one console line for it. "Search"
 * runs a synchronous search through the desktop API, fetches a name for each result and prints the
 * results paired with their names. "View" and "TimeSeries" pass their remaining arguments to other
 * services and print the text they return. Any other first argument prints nothing.
 */
using Dex2;
using EikonDesktopDataAPI;
using RSearch;
using System;
using System.Linq;
using System.Text;

namespace EikonConnect.Properties
{
    public class EikonService
    {
        public string s1 { get; set; }
        public string s2 { get; set; }
        public string s3 { get; set; }
        public string s4 { get; set; }
        public string s5 { get; set; }
        public string s6 { get; set; }

        [STAThread]
        static void Main(string[] args)
        {
            string serviceType = args[0];
            ConsoleWindow.QuickEditMode(false);
            if (args[0] == "Search")
            { 
                {
                    ApiConnectionService apiservice = new ApiConnectionService();
                    SearchService searchService = new SearchService(apiservice.Instance.CreateRSearchMgr());

                    // The search text is wrapped in single quotes, so args[2] = vod gives
                    // "Search:'vod' ", the criteria form the query expects.
                    string searchFilter = string.Format("Search:{0} ", "'" + args[2] + "'");
                    object[] searchResult = searchService.QuerySync(args[1], searchFilter, "NBROWS:2000");
                    string ricNames = "";
                    StringBuilder sbOutput = new StringBuilder();
                    // A result and its name are joined with this delimiter, and the pairs are
                    // separated by the next one, so two results give "A!|%nameA%|!B!|%nameB".
                    string outputDelimiter = "!|%";
                    string valueDelimiter = "%|!";
                    TRService trService = new TRService();
                    // Names are fetched only when there are results, so on an empty search
                    // ricNames stays "" and the loop below does not run.
                    if (searchResult.Length > 0) ricNames = trService.getRICName(apiservice.eikonApi, searchResult);
                    // Blank lines are dropped, and the loop pairs the i-th remaining line with the
                    // i-th result.
                    string[] ricNameArray = ricNames.Split(new[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i <= searchResult.Length - 1; i++)
                    {
                        if (i != 0) sbOutput.Append(valueDelimiter);
                        sbOutput.Append(searchResult[i].ToString()).Append(outputDelimiter).Append(ricNameArray[i]);
                    }
                    Console.WriteLine(sbOutput.ToString());
                }
            }
            else if (args[0] == "View") {
                {
                    ViewService view = new ViewService();
                    string seriesView = view.GetSeriesView(args[1]);
                    Console.WriteLine(seriesView);
                }
            }
            else if (args[0] == "TimeSeries") {
                {
                    TimeSeriesService _timeSeries = new TimeSeriesService();
                    // Arguments 1 to 5 are passed on in order.
                    string fullTimeSeries = _timeSeries.GetTimeSeries(args[1], args[2], args[3], args[4], args[5]);                    
                    Console.WriteLine(fullTimeSeries);
                }
            }
        }
    }
}
