using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Common.Logging;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    internal class ChainRequest : ChainRequestBase, IChainRequest
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        public ChainRequest(IRawChainService chainService, ISubscriptionWatchdog subscriptionWatchdog, string ric, string feed, bool includeHeader, Action<ReadOnlyCollection<string>> constituentsAction, Action<ChainError> errorAction)
            : base(chainService, subscriptionWatchdog, ric, feed, includeHeader, CreateAggregator(constituentsAction), errorAction)
        {
            Ensure.ArgumentNotNull(ric, "ric");
            Ensure.ArgumentNotNull(feed, "feed");
            Ensure.ArgumentNotNull(constituentsAction, "constituentsAction");
        }

        /// <summary>
        /// Cancels the Chain Request.
        /// </summary>
        public IChainRequest Cancel()
        {
            if (IsRunning)
            {
                this.Unsubscribe();
            }

            return this;
        }

        /// <summary>
        /// Aggregates the chunks of <see cref="ChainChunk"/> to a single list of string.
        /// </summary>
        /// <param name="constituentsAction">The action to call after aggregation is finished.</param>
        /// <returns>The aggregator.</returns>
        /// <remarks>Note: since UDA-1855 the first chain constituent list returned by the api,
        /// has to be the initial constituent list i.e. <see cref="ChainChunk.IsLast"/> is true.
        /// We rely on this behavior; if it changes this method needs to change!</remarks>
        private static Action<ChainChunk> CreateAggregator(Action<ReadOnlyCollection<string>> constituentsAction)
        {
            // This list and flag are captured by the closure and live as long as the request.
            var constituents = new List<string>();
            bool firstCall = true;
            return chunk =>
                       {
                           // Updates are applied in order, so each position refers to the list as
                           // left by the previous update.
                           foreach (var update in chunk.Updates)
                           {
                               switch (update.UpdateType)
                               {
                                   case UpdateType.Added:  
                                       constituents.Insert(update.Position, update.Ric);
                                       break;
                                   case UpdateType.Changed:  
                                       // A Changed update replaces the entry at the same index. An
                                       // out-of-range position makes RemoveAt or Insert throw
                                       // ArgumentOutOfRangeException.
                                       constituents.RemoveAt(update.Position);
                                       constituents.Insert(update.Position, update.Ric);
                                       break;
                                   case UpdateType.Removed:  
                                       constituents.RemoveAt(update.Position);
                                       break;
                               }
                           }

                           if (chunk.IsLast)
                           {
                               // The callback fires at most once per request. The flag is never
                               // reset, so later chunks, including those after a Cancel and Send,
                               // still update the list but are not reported.
                               if (firstCall)
                               {
                                   firstCall = false;
                                   // The list is copied so the delivered collection does not
                                   // change when later chunks mutate the shared list.
                                   constituentsAction(new ReadOnlyCollection<string>(new List<string>(constituents)));
                               }
                           }
                       };
        }

        /// <summary>
        /// Sends the chain request.
        /// </summary>
        public IChainRequest Send()
        {
            if (!IsRunning)
            {
                // Subscription failures are only logged, so Send never reports them to the caller.
                this.Subscribe(OpenMode.Normal).Finally(exception =>
                    Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while sending chain request."), exception),
                    DataAccessTaskScheduler.Instance);
            }

            return this;
        }
    }
}
