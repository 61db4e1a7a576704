using System;
using System.Globalization;
using System.Threading;
using Common.Logging;
using CyvaVio.Udap.Ipc.Managed.Common;
using RSearch;

namespace EikonConnect.Properties
{
    /// <summary>
    /// Synchronous instrument search over the RSearch manager of the desktop data API.
    /// </summary>
    public class SearchService
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private static readonly TimeSpan QueryTimeout = TimeSpan.FromSeconds(30);

        private readonly IRSearchMgr searchManager;

        #endregion

        #region Constructors

        /// <summary>
        /// A search service over a search manager.
        /// </summary>
        /// <param name="searchManager">What CreateRSearchMgr returned (an <see cref="IRSearchMgr"/>).</param>
        public SearchService(object searchManager)
        {
            Ensure.ArgumentNotNull(searchManager, "searchManager");

            this.searchManager = (IRSearchMgr)searchManager;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs a search query and waits for its response.
        /// </summary>
        /// <param name="assetClass">The asset class searched, e.g. EQUITY.</param>
        /// <param name="criteria">The criteria, e.g. <c>Search:'vod' </c>.</param>
        /// <param name="options">The options, e.g. <c>NBROWS:2000</c>.</param>
        /// <returns>The codes (RICs) found; empty when nothing matches.</returns>
        /// <exception cref="TimeoutException">No response came in time.</exception>
        public object[] QuerySync(string assetClass, string criteria, string options)
        {
            int cookie = this.searchManager.Initialize(RSearch_ClientType.RS_CT_EIKON);
            RSearchQuery query = this.searchManager.CreateRSearchQuery(cookie);

            object[] codes = null;
            ManualResetEventSlim answered = new ManualResetEventSlim(false);
            _IRSearchQueryEvents_OnUpdateEventHandler handler = response =>
            {
                IRSearchInstrumentsList instruments = (IRSearchInstrumentsList)response.Instruments;
                object[] found = new object[instruments == null ? 0 : instruments.Count];
                for (int i = 0; i < found.Length; i++)
                    found[i] = instruments[i].Code;
                codes = found;
                answered.Set();
            };

            query.OnUpdate += handler;
            Logger.DebugFormat("Search {0} {1} {2}", assetClass, criteria, options);
            query.Query(assetClass, criteria, options);
            bool isAnswered = answered.Wait(QueryTimeout);
            query.OnUpdate -= handler;

            if (!isAnswered)
                throw new TimeoutException(string.Format(CultureInfo.InvariantCulture, "The search for {0} {1} got no response within {2}.", assetClass, criteria, QueryTimeout));

            return codes;
        }

        #endregion
    }
}
