/*
 * Collects raw chain update records pushed by the subscription callbacks and forwards them as
 * ChainChunk batches for one ric, translating IPC change types and chain errors into SDK types.
 * OnUpdate only buffers records in a shared list. OnStatus and OnComplete flush that list through
 * SendUpdates, and only OnComplete marks the chunk as complete. Errors from OnError, and a stale
 * status from OnStatus, go to the optional error action.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Logging;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;
using ChainError = CyvaVio.Desktop.SDK.DataAccess.Realtime.ChainError;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    /// <summary>
    /// Callback manager for Chain Service callback.
    /// </summary>
    internal class ChainServiceCallbackManager : Eikon.Ipc.Stubs.IRawChainSubscriptionCallback
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Optional; when it is null, SendError drops the error.
        /// </summary>
        private readonly Action<ChainError> errorAction;
        private readonly Action<ChainChunk> updateAction;
        /// <summary>
        /// Buffer shared by OnUpdate, which appends, and SendUpdates, which reads and then clears
        /// it; records wait here until a status or completion callback arrives.
        /// </summary>
        private readonly IList<RawChainUpdateRecord> currentChainUpdateRecordBatch;
        /// <summary>
        /// Stamped on every ChainChunk so the receiver knows which chain the constituents belong
        /// to.
        /// </summary>
        private readonly string ric;

        internal ChainServiceCallbackManager(string ric, Action<ChainChunk> updateAction, Action<ChainError> errorAction)
        {
            Ensure.ArgumentNotNull(ric, "ric");
            Ensure.ArgumentNotNull(updateAction, "updateAction");

            this.ric = ric;
            this.updateAction = updateAction;
            this.errorAction = errorAction;
            this.currentChainUpdateRecordBatch = new List<RawChainUpdateRecord>();
        }

        public void OnComplete(int subscriptionId)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnComplete for subId:{0}", subscriptionId));
            // Passing true sends a chunk even when nothing is buffered, so the receiver learns
            // that the chain finished, possibly with zero constituents.
            this.SendUpdates(true);
        }

        public void OnUpdate(int subscriptionId, RawChainUpdateRecord[] chainUpdateRecords)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnUpdate for subId:{0} records updated:{1}", subscriptionId, chainUpdateRecords.Count()));

            // Records are only buffered here and reach updateAction only after a later OnStatus or
            // OnComplete. For example, two calls bringing 3 and 2 records followed by OnStatus
            // produce one chunk of 5 updates.
            foreach (var record in chainUpdateRecords)
            {
                this.currentChainUpdateRecordBatch.Add(record);
            }
        }

        private void SendError(ChainError error)
        {
            if (errorAction != null)
            {
                errorAction(error);
            }
        }

        /// <summary>
        /// Handles a status change of the chain subscription: reports a stale chain as an error
        /// and sends the pending constituent updates.
        /// </summary>
        /// <param name="subscriptionId">The subscription identifier.</param>
        /// <param name="status">STALE or OK</param>
        public void OnStatus(int subscriptionId, int status)
        {
            Logger.Trace(CultureInfo.InvariantCulture, m => m("OnStatus for subId:{0} status:{1}", subscriptionId, status.ToString()));

            // The stale error is sent before the flush, so it reaches the error action ahead of
            // the pending updates.
            if (status == (int)ItemStatus.Stale)
            {
                this.SendError(new ChainError(ChainErrorType.Stale, "All chain constituents are not available now."));
            }

            this.SendUpdates();
        }

        public void OnError(int subscriptionId, Eikon.Ipc.ChainError error, string errorText)
        {
            Logger.Debug(
                CultureInfo.InvariantCulture,
                m => m("OnError for subId:{0} error:{1} message:{2}", subscriptionId, error.ToString(), errorText));

            // An IPC error value not listed in the mapping throws here and never reaches
            // SendError.
            ChainErrorType type = ConvertPixlErrorToSDK(error);
            this.SendError(new ChainError(type, errorText));
        }

        private void SendUpdates(bool complete = false)
        {
            // Without completion an empty buffer sends nothing, so status callbacks with no new
            // records produce no empty chunks.
            if (complete || currentChainUpdateRecordBatch.Any())
            {
                if (updateAction != null)
                {
                    // ToArray copies the converted records into a new array before Clear runs, so
                    // the chunk keeps its updates after the buffer is emptied; if
                    // ConvertUpdateType throws, Clear is skipped and the records stay buffered.
                    updateAction(new ChainChunk(ric, complete, currentChainUpdateRecordBatch.Select(record => new ConstituentUpdate(record.Link, record.Position, ConvertUpdateType(record.ChangeReason))).ToArray()));
                    currentChainUpdateRecordBatch.Clear();
                }
            }
        }

        /// <summary>
        /// Maps each of the three IPC change types to its SDK counterpart; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static UpdateType ConvertUpdateType(CyvaVio.Eikon.Ipc.ChangeType changeType)
        {
            switch (changeType)
            {
                case Eikon.Ipc.ChangeType.Removed:
                    return UpdateType.Removed;
                case Eikon.Ipc.ChangeType.Changed:
                    return UpdateType.Changed;
                case Eikon.Ipc.ChangeType.Added:
                    return UpdateType.Added;
                default:
                    throw new ArgumentOutOfRangeException("changeType");
            }
        }

        /// <summary>
        /// Four IPC errors get their own SDK type, every other listed one collapses to
        /// ChainErrorType.Other, and an unlisted value throws ArgumentOutOfRangeException.
        /// </summary>
        private static ChainErrorType ConvertPixlErrorToSDK(CyvaVio.Eikon.Ipc.ChainError chainError)
        {
            switch (chainError)
            {
                case Eikon.Ipc.ChainError.PIXL_CHAIN_EMPTY:
                    return ChainErrorType.Empty;
                case Eikon.Ipc.ChainError.PIXL_CHAIN_NOT_A_CHAIN:
                    return ChainErrorType.NotAChain;
                case Eikon.Ipc.ChainError.PIXL_CHAIN_NO_PERMISSION:
                    return ChainErrorType.NoPermission;
                case Eikon.Ipc.ChainError.PIXL_CHAIN_OPENED_SUBSCRIPTION_LIMIT_EXCEEDED:
                    return ChainErrorType.OpenedSubscriptionLimitExceeded;
                case Eikon.Ipc.ChainError.PIXL_CHAIN_BAD_NAME:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_END_NOT_FOUND:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_BEGIN_NOT_FOUND:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_ERROR:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_NONE:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_PREEMPTED:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_BAD_LINE:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_NO_RESOURCES:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_LAST_CHAIN_RIC_INVALID:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_CONTENDED_ACCESS_PENDING_TOKEN:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_CONTENDED_ACCESS_NO_PERMISSION:
                case Eikon.Ipc.ChainError.PIXL_CHAIN_CONTENDED_ACCESS_NOT_AVAILABLE:
                    return ChainErrorType.Other;
                default:
                    throw new ArgumentOutOfRangeException("chainError");
            }
        }
    }
}
