using System;
using System.Globalization;
using System.Threading.Tasks;
using Common.Logging;
using CyvaVio.Desktop.SDK.DataAccess.Exceptions;
using CyvaVio.Desktop.SDK.DataAccess.Properties;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.TaskExtensions;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    /// Factory class to access <see cref="IDataServices"/> object.
    /// </summary>
    public static class DataServicesFactory
    {
        /// <summary>
        /// Access to the DataServicesFactory logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Creates a new instance of <see cref="DataAccess.IDataServices"/> in an asynchronous manner.
        /// </summary>
        /// <param name="applicationCode">The .NET application code as defined by data services.</param>
        /// <param name="successCallback">The success callback to call on <see cref="DataAccess.IDataServices"/> retrieval.</param>
        /// <param name="errorCallback">The error callback to call on <see cref="DataAccess.IDataServices"/> retrieval.</param>
        /// <param name="connectionCallback">The connection callback informing about data services state changes during initialization.</param>
        public static void Create(string applicationCode, Action<IDataServices> successCallback, Action<AggregateException> errorCallback = null, Action<IConnectionInformation> connectionCallback = null)
        {
            Ensure.ArgumentNotNull(applicationCode, "applicationCode", Resources.LogApplicationCodeMustNotBeNull);
            Ensure.ArgumentNotNull(successCallback, "successCallback", Resources.LogSuccessCallbackMustNotBeNull);

            CreateAsync(applicationCode, connectionCallback).ContinueUsingCallbacks(
                successCallback,
                exception =>
                    {
                        Logger.Error(CultureInfo.InvariantCulture, m => m("Asynchronous data service creation failed. Please see exception for details."), exception);
                        if (errorCallback != null)
                        {
                            errorCallback(exception);
                        }
                    },
                uncompleteTaskState =>
                    {
                        Logger.Error(CultureInfo.InvariantCulture, m => m("Asynchronous data service creation did not complete successfully. Current creation task state is {0}.", uncompleteTaskState));
                        if (errorCallback != null)
                        {
                            var ex = new DataServicesException(string.Format(CultureInfo.InvariantCulture, "Current creation task state is {0} which was not expected.", uncompleteTaskState));
                            errorCallback(new AggregateException(ex));
                        }
                    },
                DataAccessTaskScheduler.Instance);
        }

        /// <summary>
        /// Creates a new instance of <see cref="DataAccess.IDataServices"/> in an asynchronous manner using <c>async/await</c> pattern.
        /// </summary>
        /// <param name="applicationCode">The .NET application code as defined by data services.</param>
        /// <param name="connectionCallback">The connection callback informing about data services state changes during initialization.</param>
        /// <returns>The <see cref="IDataServices"/> object to use by the caller.</returns>
        public static Task<IDataServices> CreateAsync(string applicationCode, Action<IConnectionInformation> connectionCallback = null)
        {
            Ensure.ArgumentNotNull(applicationCode, "applicationCode", Resources.LogApplicationCodeMustNotBeNull);

            Logger.Debug(CultureInfo.InvariantCulture, m => m("CreateAsync [applicationCode: {0}]", applicationCode));

            Bootstrapper.Configure();

            // create a task completion source for the data services creation
            var tcs = new TaskCompletionSource<IDataServices>();

            IInternalDataServices currentDataServices = Bootstrapper.Container.Resolve<IInternalDataServices>();
            currentDataServices.InitializeAsync(applicationCode, connectionCallback)
                .Then(createTask => tcs.TrySetResult(currentDataServices), DataAccessTaskScheduler.Instance)
                .Finally(ex => tcs.TrySetException(ex as DataServicesException ?? new DataServicesException("Failed to create data services access point.", ex)), DataAccessTaskScheduler.Instance);
            return tcs.Task;
        }
    }
}
