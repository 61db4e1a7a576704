/*
 * Wraps a base single-value realtime subscription so that callers get errors as
 * SingleDataRequestError instead of RealtimeDataError. The constructor gives the base a null error
 * handler. It then installs, through OnError, a lambda that converts each error and passes it on
 * to the caller's callback. Cancel unsubscribes and returns the request for chaining, and explicit
 * disposal goes through Cancel before the base dispose runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using CyvaVio.Desktop.SDK.DataAccess.Common;
namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl {
    internal class SingleDataRequest : SingleDataRequestBase, IRealtimeSingleDataRequest, IRealtimeSingleDataProperties {
        /// <summary>
        /// Initializes a single-value request; errors reach <paramref name="onError"/> as <see cref="SingleDataRequestError"/>.
        /// </summary>
        public SingleDataRequest(CyvaVio.Eikon.Ipc.IRawRealtimeService realtimeService, ISubscriptionWatchdog watchdog, string ric, string field, string feed, Action<SingleFieldValue> onDataReceived, Action<SingleDataRequestError> onError)
            : base(realtimeService, watchdog, ric, field, feed, onDataReceived, null) {
            // Installs the converting wrapper after base construction; if onError is null, errors
            // are later dropped by InvokeErrorCallback.
            OnError(onError);
        }

        #region IRealtimeSingleDataRequest Members

        public IRealtimeSingleDataRequest Cancel() {
            // Guards against use after disposal before the subscription is touched.
            ThrowIfDisposed();

            Logger.Debug(
                CultureInfo.InvariantCulture, m => m("Cancel called for subId:{0}", SubscriptionId.GetValueOrDefault()));

            Unsubscribe();

            return this;
        }

        #endregion IRealtimeSingleDataRequest Members

        #region IRealtimeSingleDataProperties Members

        public new IRealtimeSingleDataProperties OnError(Action<SingleDataRequestError> onError) {
            var request = base.OnError(
                (error) => {
                    // The caller's callback is captured for each registration, so the null check
                    // and conversion happen as each error arrives.
                    InvokeErrorCallback(onError, error);
                });
            return this;
        }

        #endregion IRealtimeSingleDataProperties Members

        #region disposable members

        /// <summary>
        ///     Disposes of all resources maintained by this instance.
        /// </summary>
        /// <param name="disposing">
        ///     <paramref name="disposing" /> will be <c>true</c> if the object is being disposed explicitly, in which case
        ///     the request is cancelled; otherwise it will be <c>false</c>.
        /// </param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Cancel runs before base.Dispose because Cancel begins with ThrowIfDisposed;
                // non-explicit disposal skips unsubscribing.
                Cancel();
            }

            base.Dispose(disposing);
        }

        #endregion disposable members

        private static SingleDataRequestError ConvertToRealtimeSingleDataRequestError(RealtimeDataError error) {
            // Maps each type to the one of the same name and keeps the message unchanged, so a
            // Timeout error with message m becomes a Timeout SingleDataRequestError with m.
            switch (error.Type) {
                case RealtimeErrorType.None:
                    return new SingleDataRequestError(SingleDataRequestErrorType.None, error.Message);

                case RealtimeErrorType.Timeout:
                    return new SingleDataRequestError(SingleDataRequestErrorType.Timeout, error.Message);

                case RealtimeErrorType.SubscribeFailed:
                    return new SingleDataRequestError(SingleDataRequestErrorType.SubscribeFailed, error.Message);

                // Any realtime error type not listed above becomes Unspecified, so unmapped types
                // still produce an error.
                default:
                    return new SingleDataRequestError(SingleDataRequestErrorType.Unspecified, error.Message);
            }
        }

        private static void InvokeErrorCallback(Action<SingleDataRequestError> onError, RealtimeDataError error) {
            // Without a callback the converted error is never built and the error is dropped.
            if (onError != null) {
                onError(ConvertToRealtimeSingleDataRequestError(error));
            }
        }
    }
}
