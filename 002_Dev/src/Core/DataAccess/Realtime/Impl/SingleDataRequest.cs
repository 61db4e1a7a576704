/*
 * Wraps one ric and one field into a realtime data request whose callback manager is a
 * SingleDataCallbackManager, so data arrives as SingleFieldValue. The subscription class adds
 * chainable Start and Stop, which pick a first subscribe, a resume or a pause from the base-class
 * state. Each of these runs as an unawaited task whose failures are only logged. Errors from the
 * base are converted to SingleDataSubscriptionError before they reach the caller. Disposal
 * unsubscribes before the base cleanup runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Common.Logging;

using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    /// <summary>
    /// Keeps ric and field for the IRealtimeSingleDataProperties getters, since the base only
    /// receives them wrapped in arrays.
    /// </summary>
    internal abstract class SingleDataRequestBase : DataRequestBase, IRealtimeSingleDataProperties
    {
        private readonly string field;
        private readonly string ric;

        /// <summary>
        /// The base gets one-element ric and field arrays, false for its flag, user-local time mode
        /// and a fresh SingleDataCallbackManager around onDataReceived, so every request owns its
        /// own manager.
        /// </summary>
        protected SingleDataRequestBase(IRawRealtimeService realtimeService, ISubscriptionWatchdog watchdog, string ric, string field, string feed, Action<SingleFieldValue> onDataReceived, Action<RealtimeDataError> onError) :
            base(realtimeService, watchdog, new[] { ric }, new[] { field }, false, feed, TimeAndDateMode.UserLocalTimeAndDate, new SingleDataCallbackManager(onDataReceived), onError)
        {
            this.ric = ric;
            this.field = field;
        }

        public string Ric
        {
            get { return ric; }
        }

        public string Field
        {
            get { return this.field; }
        }
    }

    internal class SingleDataSubscription : SingleDataRequestBase, IRealtimeSingleDataSubscription
    {
        /// <summary>
        /// Initializes a single-value subscription; errors reach <paramref name="onError"/> as <see cref="SingleDataSubscriptionError"/>.
        /// </summary>
        public SingleDataSubscription(IRawRealtimeService realtimeService, ISubscriptionWatchdog watchdog, string ric, string field, string feed, Action<SingleFieldValue> onDataReceived, Action<SingleDataSubscriptionError> onError)
            : base(realtimeService, watchdog, ric, field, feed, onDataReceived, error => InvokeErrorCallback(onError, error))
        {
        }

        /// <summary>
        /// Starts market data subscription.
        /// </summary>
        public IRealtimeSingleDataSubscription Start()
        {
            // Start after disposal throws instead of resubscribing.
            ThrowIfDisposed();

            if (!IsRunning)
            {
                // RequestSent separates a paused subscription, which is resumed, from one never
                // opened, which subscribes in OpenMode.Normal.
                if (RequestSent)
                {
                    // The task is not awaited, so Start returns at once and a failure is only
                    // logged on DataAccessTaskScheduler, never raised to the caller.
                    Resume().Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while resuming data subscription."), ex), DataAccessTaskScheduler.Instance);
                }
                else
                {
                    Subscribe(OpenMode.Normal).Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while starting data subscription."), ex), DataAccessTaskScheduler.Instance);
                }
            }

            // Returning this lets calls chain, for example creating a subscription and calling
            // Start in one expression.
            return this;
        }

        /// <summary>
        /// Stops market data subscription.
        /// </summary>
        public IRealtimeSingleDataSubscription Stop()
        {
            ThrowIfDisposed();

            // Stop on a subscription that is not running does nothing; Pause keeps the request
            // sent, so a later Start takes the Resume branch.
            if (IsRunning)
            {
                Pause().Finally(ex => Logger.Error(CultureInfo.InvariantCulture, m => m("An error occured while pausing data subscription."), ex), DataAccessTaskScheduler.Instance);
            }

            return this;
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribe runs only on explicit disposal and before base.Dispose, which runs in
            // both cases.
            if (disposing)
            {
                Unsubscribe();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Maps each listed RealtimeErrorType to the same-named SingleDataSubscriptionErrorType and
        /// keeps the message; any type not listed becomes Unspecified.
        /// </summary>
        private static SingleDataSubscriptionError ConvertToRealtimeSingleDataSubscriptionError(RealtimeDataError error)
        {
            switch (error.Type)
            {
                case RealtimeErrorType.None:
                    return new SingleDataSubscriptionError(SingleDataSubscriptionErrorType.None, error.Message);
                case RealtimeErrorType.Timeout:
                    return new SingleDataSubscriptionError(SingleDataSubscriptionErrorType.Timeout, error.Message);
                case RealtimeErrorType.SubscribeFailed:
                    return new SingleDataSubscriptionError(SingleDataSubscriptionErrorType.SubscribeFailed, error.Message);
                case RealtimeErrorType.UnsubscribeFailed:
                    return new SingleDataSubscriptionError(SingleDataSubscriptionErrorType.UnsubscribeFailed, error.Message);
                case RealtimeErrorType.StopFailed:
                    return new SingleDataSubscriptionError(SingleDataSubscriptionErrorType.StopFailed, error.Message);
                case RealtimeErrorType.StartFailed:
                    return new SingleDataSubscriptionError(SingleDataSubscriptionErrorType.StartFailed, error.Message);
                default:
                    return new SingleDataSubscriptionError(SingleDataSubscriptionErrorType.Unspecified, error.Message);
            }
        }

        private static void InvokeErrorCallback(Action<SingleDataSubscriptionError> onError, RealtimeDataError error)
        {
            // With a null onError, errors are dropped without being converted.
            if (onError != null)
            {
                onError(ConvertToRealtimeSingleDataSubscriptionError(error));
            }
        }
    }
}
