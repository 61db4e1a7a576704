using System;
using System.Threading.Tasks;

namespace CyvaVio.Desktop.SDK
{
	internal static class TaskExtensions
	{
        /// <summary>
        /// Check if a <see cref="Task"/> has faulted.
        /// If the <see cref="Task{T}"/> Status is faulted, <see cref="Task{T}.Exception"/> 
        /// is not null and an exception callback is provided, <see cref="Task{T}.Exception"/> is passed to the callback.
        /// </summary>
        /// <param name="source">The source <see cref="Task"/>.</param>
        /// <param name="exceptionCallback">The callback to invoke with the caught <see cref="AggregateException"/>.</param>
        /// <returns>Return true if the <see cref="Task"/> is faulted, false otherwise.</returns>
        internal static bool TryHandleFaultedTask(this Task source, Action<AggregateException> exceptionCallback)
	    {
	        if (exceptionCallback == null)
	        {
	            throw new ArgumentNullException("exceptionCallback");
	        }

	        var isFaulted = false;

	        if (source.IsFaulted)
	        {
	            isFaulted = true;

	            if (source.Exception != null)
	            {
	                exceptionCallback.Invoke(source.Exception);
	            }
	        }

	        return isFaulted;
	    }

		internal static void ContinueUsingCallbacks<T>(this Task<T> source, Action<T> successCallback, TaskScheduler scheduler = null)
		{
			ContinueUsingCallbacks(source, successCallback, null, scheduler);
		}

		internal static void ContinueUsingCallbacks<T>(this Task<T> source, Action<T> successCallback, Action<AggregateException> errorCallback, TaskScheduler scheduler = null)
		{
			ContinueUsingCallbacks(source, successCallback, errorCallback, null, scheduler);
		}

		internal static void ContinueUsingCallbacks<T>(this Task<T> source, Action<T> successCallback, Action<AggregateException> errorCallback, Action<TaskStatus> incompleteCallback, TaskScheduler scheduler = null)
		{
			if (successCallback == null) throw new ArgumentNullException("successCallback");

			scheduler = scheduler ?? TaskScheduler.Current;

			// Ignore the return of the ContinueWith since we're handling our own exception within.
#pragma warning disable 4014
			source.ContinueWith(task =>
			{
				var taskStatus = task.Status;
				
				if (task.IsFaulted)
				{
					if (errorCallback != null) errorCallback(task.Exception);
                    return;
				}

				if (taskStatus == TaskStatus.RanToCompletion)
				{
					successCallback(task.Result);
                    return;
				}

				if (incompleteCallback != null) incompleteCallback(taskStatus);
			}, scheduler);
#pragma warning restore 4014
		}
	}
}
