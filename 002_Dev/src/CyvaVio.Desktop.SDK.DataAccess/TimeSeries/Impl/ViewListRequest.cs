using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    [DebuggerDisplay("Ric:{Ric} Feed:{Feed}")]
    internal class ViewListRequest : RequestBase, IViewListRequest
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly Action<IEnumerable<View>> viewsAction;

        private bool callbackRegistered;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewListRequest"/> class.
        /// </summary>
        /// <param name="ric">The instrument whose views are requested.</param>
        /// <param name="feed">The feed, or null for the default feed.</param>
        /// <param name="viewsCallback">Called with the views.</param>
        /// <param name="errorCallback">Called when the request fails; may be null.</param>
        /// <param name="dataService">The time series service.</param>
        public ViewListRequest(string ric, string feed, Action<IEnumerable<View>> viewsCallback, Action<TimeSeriesError> errorCallback,
                               IInternalTimeSeriesService dataService)
            : base(false, ToStatusAction(errorCallback), dataService, ric)
        {
            this.Ric = ric;
            this.Feed = feed;
            this.viewsAction = viewsCallback;
        }

        /// <summary>
        /// Gets the feed name for this request.
        /// </summary>
        public string Feed { get; private set; }

        /// <summary>
        /// Gets the RIC for this request.
        /// </summary>
        public string Ric { get; private set; }

        /// <summary>
        /// Cancels the time series request.
        /// The implementation of this method will stop trying to fulfill the request.
        /// </summary>
        /// <returns>The current request.</returns>
        public IViewListRequest Cancel()
        {
            // It is perfectly acceptable that CancelRequest() may fail.
            CancelRequest().Finally
            (
                ex =>
                {
                    Logger.Error
                    (
                        CultureInfo.InvariantCulture,
                        m =>
                        m
                        (
                            "An error occured while processing Cancel request."
                        ),
                        ex
                    );
                },
                DataAccessTaskScheduler.Instance,
                null
            );

            return this;
        }

        /// <summary>
        /// Cancel the request to IPC.
        /// </summary>
        protected override void OnCancel()
        {
            this.UnregisterCallbacks();
        }

        /// <summary>
        /// Send the request to IPC. Perform all overhead (registration of callback, etc) here.
        /// </summary>
        protected override Task<TSResult> OnSend()
        {
            this.RegisterCallbacks();

            TSViewListRequest request = new TSViewListRequest
            {
                Feed = this.Feed ?? "",
                RIC = this.Ric
            };

            Logger.Debug
            (
                CultureInfo.InvariantCulture,
                m => m( "Send({0})", request )
            );


            return DataService.Proxy.RequestViewList( this.RequestId, DataService.ClientCookie, request );
        }

        private void RegisterCallbacks()
        {
            // When we receive a response we'll want to filter out and pass along to the user the ones they want.
            if ( !this.callbackRegistered )
            {
                this.DataService.ServiceCallbackManager.RegisterResponseCallback
                    <View>
                    (
                        this.RequestId,
                        resp => this.viewsAction( resp.Data )
                    );

                this.callbackRegistered = true;
            }
        }

        private void UnregisterCallbacks()
        {
            if ( this.callbackRegistered )
            {
                this.DataService.ServiceCallbackManager.UnregisterAllResponseCallbacks( this.RequestId );
                this.callbackRegistered = false;
            }
        }
    }
}
