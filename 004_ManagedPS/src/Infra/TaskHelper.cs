using System;
using System.Threading;
using System.Threading.Tasks;

namespace CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions
{
    /// <summary>
    /// The result type of a task that carries no value.
    /// </summary>
    public struct AsyncVoid
    {
    }

    /// <summary>
    /// Task continuations used by the IPC layer and the SDK: time-outs, success continuations (<c>Then</c>) and
    /// error continuations (<c>Finally</c>), each run on the given scheduler.
    /// </summary>
    public static class TaskHelper
    {
        #region TimeoutAfter

        /// <summary>
        /// Returns a task that completes as <paramref name="task"/> does if it finishes within <paramref name="timeout"/>,
        /// and otherwise faults with <see cref="TimeoutException"/>. The caller's continuations choose their own
        /// scheduler (<paramref name="scheduler"/> is that of the caller), so the result completes on no scheduler.
        /// </summary>
        public static Task<T> TimeoutAfter<T>(this Task<T> task, TimeSpan timeout, TaskScheduler scheduler)
        {
            if (task.IsCompleted || timeout == Timeout.InfiniteTimeSpan)
                return task;

            var tcs = new TaskCompletionSource<T>();
            var timer = new Timer(_ => tcs.TrySetException(new TimeoutException(string.Format("The operation has timed out after {0}.", timeout))), null, timeout, Timeout.InfiniteTimeSpan);
            task.ContinueWith(t =>
            {
                timer.Dispose();
                if (t.IsFaulted)
                    tcs.TrySetException(t.Exception.InnerExceptions);
                else if (t.IsCanceled)
                    tcs.TrySetCanceled();
                else
                    tcs.TrySetResult(t.Result);
            }, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            return tcs.Task;
        }

        /// <summary>
        /// Returns a task that completes as <paramref name="task"/> does if it finishes within <paramref name="timeout"/>,
        /// and otherwise faults with <see cref="TimeoutException"/>.
        /// </summary>
        public static Task TimeoutAfter(this Task task, TimeSpan timeout, TaskScheduler scheduler)
        {
            return task.Then(_ => default(AsyncVoid), TaskScheduler.Default).TimeoutAfter(timeout, scheduler);
        }

        #endregion

        #region Then

        /// <summary>Runs <paramref name="next"/> on success; otherwise the result ends as <paramref name="task"/> did.</summary>
        public static Task<TNext> Then<T, TNext>(this Task<T> task, Func<Task<T>, Task<TNext>> next, TaskScheduler scheduler)
        {
            return ((Task)task).Then(t => next((Task<T>)t), scheduler);
        }

        /// <summary>Runs <paramref name="next"/> on success; otherwise the result ends as <paramref name="task"/> did.</summary>
        public static Task<TNext> Then<T, TNext>(this Task<T> task, Func<Task<T>, TNext> next, TaskScheduler scheduler)
        {
            return ((Task)task).Then(t => next((Task<T>)t), scheduler);
        }

        /// <summary>Runs <paramref name="next"/> on success; otherwise the result ends as <paramref name="task"/> did.</summary>
        public static Task Then<T>(this Task<T> task, Action<Task<T>> next, TaskScheduler scheduler)
        {
            return ((Task)task).Then(t => next((Task<T>)t), scheduler);
        }

        /// <summary>Runs <paramref name="next"/> on success; otherwise the result ends as <paramref name="task"/> did.</summary>
        public static Task<TNext> Then<TNext>(this Task task, Func<Task, Task<TNext>> next, TaskScheduler scheduler)
        {
            return task.ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                    return Propagate<TNext>(t);
                return next(t);
            }, CancellationToken.None, TaskContinuationOptions.None, scheduler ?? TaskScheduler.Default).Unwrap();
        }

        /// <summary>Runs <paramref name="next"/> on success; otherwise the result ends as <paramref name="task"/> did.</summary>
        public static Task<TNext> Then<TNext>(this Task task, Func<Task, TNext> next, TaskScheduler scheduler)
        {
            return task.Then(t => Task.FromResult(next(t)), scheduler);
        }

        /// <summary>Runs <paramref name="next"/> on success; otherwise the result ends as <paramref name="task"/> did.</summary>
        public static Task Then(this Task task, Action<Task> next, TaskScheduler scheduler)
        {
            return task.Then(t =>
            {
                next(t);
                return default(AsyncVoid);
            }, scheduler);
        }

        #endregion

        #region Finally

        /// <summary>
        /// Calls <paramref name="onError"/> with the exception of <paramref name="task"/> when it faults or is cancelled,
        /// then <paramref name="finallyAction"/>, if any, whatever the outcome.
        /// </summary>
        public static Task Finally(this Task task, Action<Exception> onError, TaskScheduler scheduler, Action finallyAction = null)
        {
            return task.ContinueWith(t =>
            {
                try
                {
                    if (t.IsFaulted)
                        onError(t.Exception.InnerExceptions.Count == 1 ? t.Exception.InnerException : t.Exception);
                    else if (t.IsCanceled)
                        onError(new TaskCanceledException(t));
                }
                finally
                {
                    if (finallyAction != null)
                        finallyAction();
                }
            }, CancellationToken.None, TaskContinuationOptions.None, scheduler ?? TaskScheduler.Default);
        }

        #endregion

        #region Private Methods

        private static Task<T> Propagate<T>(Task failed)
        {
            var tcs = new TaskCompletionSource<T>();
            if (failed.IsCanceled)
                tcs.SetCanceled();
            else
                tcs.SetException(failed.Exception.InnerExceptions);
            return tcs.Task;
        }

        #endregion
    }
}
