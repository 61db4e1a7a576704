using System;
using System.Globalization;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    internal static class RealTimeTaskExtensions
    {
        /// <summary>
        /// Adds handling of a task resulting in a <see cref="RTResult"/>.
        /// </summary>
        /// <typeparam name="ErrorType">The type of the error in case of an error.</typeparam>
        /// <param name="source">The that will result in the <see cref="RTResult"/>.</param>
        /// <param name="actionName">The action name required for logging.</param>
        /// <param name="subscriptionId">The subscription identifier required for logging</param>
        /// <param name="logger">The logger required for logging traces and errors.</param>
        /// <param name="errorCallback">The callback to call.</param>
        /// <param name="realtimeErrorType">Type of the realtime error.</param>
        /// <param name="actionIfSuccess">The action to call if the rtResult was <c>IsError == false</c>.</param>
        internal static Task<RTResult> HandleResult<ErrorType>(this Task<RTResult> source, string actionName, int? subscriptionId,
            ILog logger, Action<Error<ErrorType>> errorCallback, ErrorType realtimeErrorType, Action actionIfSuccess = null) where ErrorType : struct
        {
            source.TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Then(rtResult =>
                    {
                        if (rtResult.Result.IsError)
                        {
                            logger.Error(CultureInfo.InvariantCulture, m => m("{0} fails for subId:{1} - Error:{2}", actionName, subscriptionId.GetValueOrDefault(), rtResult.Result.Message));

                            if (errorCallback != null)
                            {
                                errorCallback(new Error<ErrorType>(realtimeErrorType, rtResult.Result.Message));
                            }
                        }
                        else
                        {
                            logger.Trace(CultureInfo.InvariantCulture, m => m("{0} succeeded for subId:{1}", actionName, subscriptionId.GetValueOrDefault()));

                            if (actionIfSuccess != null)
                            {
                                actionIfSuccess();
                            }
                        }
                    }, DataAccessTaskScheduler.Instance)
                .Finally(exception =>
                    {
                        if (exception != null)
                        {
                            logger.Error(CultureInfo.InvariantCulture, m => m("{0} fails - Error:{1}", actionName, exception.Message));
                            if (errorCallback != null)
                            {
                                errorCallback(new Error<ErrorType>(realtimeErrorType, exception.Message));
                            }
                        }
                    },
                    DataAccessTaskScheduler.Instance);

            return source;
        }

        /// <summary>
        /// Adds handling of a task resulting in a <see cref="RTSubscriptionResult"/>.
        /// </summary>
        /// <typeparam name="ErrorType">The type of the error in case of an error.</typeparam>
        /// <param name="source">The that will result in the <see cref="RTSubscriptionResult"/>.</param>
        /// <param name="actionName">The action name required for logging.</param>
        /// <param name="logger">The logger required for logging traces and errors.</param>
        /// <param name="errorCallback">The callback to call.</param>
        /// <param name="realtimeErrorType">Type of the realtime error.</param>
        /// <param name="actionIfSuccess">The action to call if the rtResult was <c>IsError == false</c>.</param>
        internal static Task HandleResult<ErrorType>(this Task<RTSubscriptionResult> source, string actionName,
            ILog logger, Action<Error<ErrorType>> errorCallback, ErrorType realtimeErrorType, Action<int> actionIfSuccess = null) where ErrorType : struct
        {
            Task resultTask = source.TimeoutAfter(Settings.UdaConnectionTimeout, DataAccessTaskScheduler.Instance)
                .Then(rtResult =>
                {
                    if (rtResult.Result.IsError)
                    {
                        logger.Error(CultureInfo.InvariantCulture, m => m("{0} fails - Error:{1}", actionName, rtResult.Result.Message));
                        if (errorCallback != null)
                        {
                            errorCallback(new Error<ErrorType>(realtimeErrorType, rtResult.Result.Message));
                        }
                    }
                    else
                    {
                        int subscriptionId = rtResult.Result.SubscriptionId;

                        logger.Trace(CultureInfo.InvariantCulture, m => m("{0} succeeded for subId:{1}", actionName, subscriptionId));

                        if (actionIfSuccess != null)
                        {
                            actionIfSuccess(subscriptionId);
                        }
                    }
                }, DataAccessTaskScheduler.Instance);

            resultTask.Finally(exception =>
                    {
                        if (exception != null)
                        {
                            logger.Error(CultureInfo.InvariantCulture, m => m("{0} fails - Error:{1}", actionName, exception.Message));
                            if (errorCallback != null)
                            {
                                errorCallback(new Error<ErrorType>(realtimeErrorType, exception.Message));
                            }
                        }
                    },
                    DataAccessTaskScheduler.Instance);

            return resultTask;
        }
    }
}
