/*
 * Defers calls to a service object that becomes available later. Callers queue work through
 * Enqueue and get a task back at once, and that work runs when TrySetService or TrySetException
 * first supplies a result. Both setters and every Enqueue call Process, which drains the queue
 * only once a result exists, so work queued earlier waits and work queued later runs straight
 * away. If an exception was supplied, every pending task faults with it instead of running its
 * function.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading.Tasks;

using Common.Logging;

using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    internal interface IDeferredService<T>
        where T : class
    {
        bool TrySetService(T service, string cookie);
        bool TrySetException(Exception exception);
    }

    internal abstract class DeferredService<T> : IDeferredService<T>
        where T : class
    {
        private readonly ConcurrentQueue<Action<Exception, T, String>> queue = new ConcurrentQueue<Action<Exception, T, String>>();

        private T deferredService;
        private String clientCookie;
        private Exception exception;

        private bool resultSet;

        protected DeferredService()
        {
        }

        public bool TrySetService(T service, String cookie)
        {
            // Only the first call to either setter takes effect; later calls return false and
            // leave the stored service or exception as it was.
            if (this.resultSet)
            {
                return false;
            }

            this.deferredService = service;
            this.clientCookie = cookie;

            this.resultSet = true;
            // Runs any work that was queued before the service arrived.
            this.Process();

            return true;
        }

        public bool TrySetException(Exception exc)
        {
            if (this.resultSet)
            {
                return false;
            }

            this.exception = exc;

            this.resultSet = true;
            this.Process();

            return true;
        }

        /// <summary>
        /// The caller gets a task at once, and the queued action copies the outcome of the task
        /// returned by func onto it. A fault passes the AggregateException from t.Exception, and a
        /// cancellation cancels the caller's task.
        /// </summary>
        protected Task<TResult> Enqueue<TResult>(Func<T, String, Task<TResult>> func)
        {
            // ReSharper disable once UseObjectOrCollectionInitializer
            var result = new TaskCompletionSource<TResult>();

            this.queue.Enqueue(
                (thrownException, serviceInstance, cookie) => 
                {
                    // When an exception was supplied, func never runs and the caller's task faults
                    // with that stored exception.
                    if (thrownException != null)
                    {
                        result.TrySetException(this.exception);
                        return;
                    }
                    Task<TResult> task;
                    try
                    {
                        task = func(this.deferredService, cookie);
                    }
                    catch (ObjectDisposedException exc)
                    {
                        // Faults the caller's task, then rethrows so that Process logs a warning
                        // and keeps draining the rest of the queue.
                        result.TrySetException(exc);
                        throw;
                    }

                    task.ContinueWith(
                        (t) =>
                        {
                            if (t.IsFaulted)
                            {
                                result.TrySetException(t.Exception);
                            }
                            else if (t.IsCanceled)
                            {
                                result.TrySetCanceled();
                            }
                            else
                            {
                                // An AsyncVoid result gets its default value instead of being read
                                // from t.Result.
                                if (typeof(TResult) == typeof(AsyncVoid))
                                {
                                    result.TrySetResult(default(TResult));
                                }
                                else
                                {
                                    result.TrySetResult(t.Result);
                                }
                            }
                        },
                        DataAccessTaskScheduler.Instance);
                });

            // If a result is already set, the new action runs here on the caller's thread before
            // the task is returned.
            this.Process();

            return result.Task;
        }

        protected Task Enqueue(Func<T, String, Task> func)
        {
            // Adapts a plain Task to the generic overload by mapping its completion to an
            // AsyncVoid result.
            return this.Enqueue<AsyncVoid>(
                (serviceInstance, cookie) => func(serviceInstance, cookie).Then(
                    _ => default(AsyncVoid),
                    DataAccessTaskScheduler.Instance));
        }

        private void Process()
        {
            if (!this.resultSet)
            {
                return;
            }

            Action<Exception, T, String> action;

            while (this.queue.TryDequeue(out action))
            {
                try
                {
                    action(this.exception, this.deferredService, this.clientCookie);
                }
                catch (ObjectDisposedException exc)
                {
                    Logger.Warn(CultureInfo.InvariantCulture, m => m("Failed to execute deferred action due to disposed state of underlying service."), exc);
                }
            }
        }

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
    }
}
