using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Common.Logging;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    internal static class DataAccessTaskScheduler
    {
        /// <summary>
        /// Access to the Dispatcher logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The underlying instance of the singleton.
        /// </summary>
        private static volatile TaskScheduler instance;

        /// <summary>
        /// Handling of the sync root of the singleton.
        /// </summary>
        private static readonly object SyncRoot = new Object();

        /// <summary>
        /// Gets the task scheduler instance for scheduling data access operations.
        /// </summary>
        /// <value>The instance of the task scheduler.</value>
        public static TaskScheduler Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (instance == null)
                        {
                            instance = CreateTaskScheduler();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Creates the task scheduler using the current synchronization context.
        /// If the synchronization context is not found, creates a dispatcher synchronization context (in a WPF environment).
        /// </summary>
        /// <returns>The newly created task scheduler.</returns>
        private static TaskScheduler CreateTaskScheduler()
        {
            if (SynchronizationContext.Current == null)
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("No synchronization context found; creating a new dispatcher synchronization context."));
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());
            }

            return TaskScheduler.FromCurrentSynchronizationContext();
        }
    }
}
