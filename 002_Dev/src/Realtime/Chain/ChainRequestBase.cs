using System;
using System.Globalization;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    /// <summary>
    ///     Base of the chain request and the chain subscription: subscribes to the chain, keeps its subscription id and
    ///     honours a cancel or pause that arrived before the id.
    /// </summary>
    internal abstract class ChainRequestBase : IDisposable
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly IRawChainService chainService;
        private readonly ISubscriptionWatchdog watchdog;
        private readonly Action<ChainChunk> updateAction;
        private readonly Action<ChainError> errorAction;

        private bool cancelled;
        private bool disposed;
        private bool watchdogged;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ChainRequestBase" /> class.
        /// </summary>
        protected ChainRequestBase(IRawChainService chainService, ISubscriptionWatchdog watchdog, string ric, string feed, bool includeHeader,
                                   Action<ChainChunk> updateAction, Action<ChainError> errorAction)
        {
            Ensure.ArgumentNotNull(chainService, "chainService");
            Ensure.ArgumentNotNull(watchdog, "watchdog");
            Ensure.ArgumentNotNull(ric, "ric");
            Ensure.ArgumentNotNull(updateAction, "updateAction");

            this.chainService = chainService;
            this.watchdog = watchdog;
            this.updateAction = updateAction;
            this.errorAction = errorAction;
            Ric = ric;
            Feed = feed;
            IncludeHeader = includeHeader;
        }

        #endregion

        #region Properties

        /// <summary>Gets the chain RIC.</summary>
        public string Ric { get; }

        /// <summary>Gets the feed.</summary>
        public string Feed { get; }

        /// <summary>Gets whether the chain header is included.</summary>
        public bool IncludeHeader { get; }

        /// <summary>Gets whether the request is running (sent or resumed, and not stopped).</summary>
        public bool IsRunning { get; private set; }

        /// <summary>Gets whether the subscribe request has been sent.</summary>
        protected bool RequestSent { get; private set; }

        /// <summary>Gets the subscription id, once known.</summary>
        protected int? SubscriptionId { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Releases the request: unsubscribes.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                Unsubscribe();
                IsRunning = false;
                disposed = true;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        ///     Subscribes to the chain in <paramref name="openMode" />.
        /// </summary>
        internal Task Subscribe(OpenMode openMode)
        {
            IsRunning = true;
            RequestSent = true;
            cancelled = false;

            Logger.Trace(CultureInfo.InvariantCulture, m => m("Subscribe to chain {0} called with mode: {1}", Ric, openMode));
            return chainService.Subscribe(Ric, Feed, openMode, new RawChainRequestMode(), new ChainServiceCallbackManager(Ric, updateAction, errorAction), !IncludeHeader)
                .HandleResult<ChainErrorType>(
                    "Subscribe",
                    Logger,
                    error => SendError(error.Type, error.Message),
                    ChainErrorType.StartFailed,
                    subId =>
                    {
                        SubscriptionId = subId;
                        if (cancelled)
                        {
                            Unsubscribe();
                        }
                        else if (!IsRunning)
                        {
                            Pause();
                        }
                        else if (openMode == OpenMode.Normal)
                        {
                            watchdog.AddChainReference(subId, this, chainService);
                            watchdogged = true;
                        }
                    });
        }

        /// <summary>
        ///     Stops the subscription; returns false when its id is not known yet (it is stopped when it comes).
        /// </summary>
        internal bool Unsubscribe()
        {
            cancelled = true;
            IsRunning = false;
            if (SubscriptionId == null)
            {
                return false;
            }

            var subId = SubscriptionId.Value;
            Logger.Trace(CultureInfo.InvariantCulture, m => m("Unsubscribe called for chain subId:{0}", subId));
            chainService.Unsubscribe(subId)
                .HandleResult<ChainErrorType>("Unsubscribe", subId, Logger, error => SendError(error.Type, error.Message), ChainErrorType.StopFailed);
            SubscriptionId = null;

            if (watchdogged)
            {
                watchdog.RemoveChainReference(subId, chainService);
                watchdogged = false;
            }

            return true;
        }

        /// <summary>
        ///     Resumes the subscription when it has been sent, otherwise subscribes in streaming mode.
        /// </summary>
        internal void SubscribeOrResume()
        {
            if (!RequestSent || cancelled)
            {
                Subscribe(OpenMode.Normal)
                    .Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while subscribing to chain {0}.", Ric), ex), DataAccessTaskScheduler.Instance);
                return;
            }

            IsRunning = true;
            if (SubscriptionId != null)
            {
                chainService.Resume(SubscriptionId.Value)
                    .HandleResult<ChainErrorType>("Resume", SubscriptionId, Logger, error => SendError(error.Type, error.Message), ChainErrorType.StartFailed);
            }
        }

        /// <summary>
        ///     Pauses the subscription (at once when its id is known, otherwise when it comes).
        /// </summary>
        internal void Pause()
        {
            IsRunning = false;
            if (SubscriptionId != null)
            {
                chainService.Pause(SubscriptionId.Value)
                    .HandleResult<ChainErrorType>("Pause", SubscriptionId, Logger, error => SendError(error.Type, error.Message), ChainErrorType.StopFailed);
            }
        }

        #endregion

        #region Private Methods

        private void SendError(ChainErrorType type, string message)
        {
            errorAction?.Invoke(new ChainError(type, message));
        }

        #endregion
    }
}
