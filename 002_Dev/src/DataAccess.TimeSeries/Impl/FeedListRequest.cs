/*
 * Requests the list of available feeds through the time series service proxy and hands the data of
 * each response to the caller's callback. It relies on RequestBase for ids, locking, timeout and
 * error reporting: SendRequest calls OnSend, which registers a Feed response callback under the
 * current RequestId before asking the proxy, and CancelRequest calls OnCancel to remove it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Common.Logging;

using CyvaVio.Eikon.Ipc;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;
using System.Threading.Tasks;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    internal class FeedListRequest : RequestBase, IFeedListRequest
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly Action<IEnumerable<Feed>> feedsAction;

        private bool callbackRegistered;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeedListRequest"/> class.
        /// </summary>
        /// <param name="feedsCallback">Called with the feeds.</param>
        /// <param name="errorCallback">Called when the request fails; may be null.</param>
        /// <param name="dataService">The time series service.</param>
        public FeedListRequest(Action<IEnumerable<Feed>> feedsCallback, Action<TimeSeriesError> errorCallback, IInternalTimeSeriesService dataService)
            : base(false, ToStatusAction(errorCallback), dataService, null)
        {
            // The base gets autoReload false and a null RIC, so no reload handler is added; errors
            // reach errorCallback only through ToStatusAction, which skips statuses whose Error is
            // None and yields null for a null callback.
            this.feedsAction = feedsCallback;
        }

        #region IFeedListRequest Members

        /// <summary>
        /// Starts the cancellation without waiting for it, logs any failure on
        /// DataAccessTaskScheduler, and returns this so calls can be chained.
        /// </summary>
        public IFeedListRequest Cancel()
        {
            this.CancelRequest().Finally(
                ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while processing Cancel request."), ex),
                DataAccessTaskScheduler.Instance);

            return this;
        }

        #endregion

        #region RequestBase Overrides

        protected override void OnCancel()
        {
            this.UnregisterCallbacks();
        }

        protected override Task<TSResult> OnSend()
        {
            RegisterCallbacks();

            var requestTask = DataService.Proxy.RequestFeeds(RequestId, DataService.ClientCookie);

            return requestTask;
        }

        #endregion

        private void RegisterCallbacks()
        {
            if (!this.callbackRegistered)
            {
                // Each response for this RequestId is forwarded as its Data to the feeds callback;
                // the flag keeps a repeated call from adding a second handler.
                this.DataService.ServiceCallbackManager.RegisterResponseCallback<Feed>(RequestId,
                                                                                       resp => this.feedsAction(resp.Data));

                this.callbackRegistered = true;
            }
        }

        private void UnregisterCallbacks()
        {
            if (this.callbackRegistered)
            {
                // Removes every response callback for the id, not only the Feed one registered
                // above.
                this.DataService.ServiceCallbackManager.UnregisterAllResponseCallbacks(RequestId);

                this.callbackRegistered = false;
            }
        }
    }
}
