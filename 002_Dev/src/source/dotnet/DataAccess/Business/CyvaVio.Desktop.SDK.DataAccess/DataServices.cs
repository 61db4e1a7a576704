using System;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     The static class used to access <see cref="IDataServices" /> interface.
    /// </summary>
    public static class DataServices
    {
        /// <summary>
        ///     Gets the singleton representing the instance of IDataServices.
        /// </summary>
        public static IDataServices Instance
        {
            get
            {
                // ReSharper disable once InvertIf
                if (!isInitialized)
                {
                    lock (SyncRoot)
                    {
                        if (!isInitialized)
                        {
                            Bootstrapper.Configure();
                            instance = Bootstrapper.Container.Resolve<IInternalDataServices>("Singleton");

                            isInitialized = true;
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        ///     Resets the current IDataServices instance.
        /// </summary>
        /// <exclude />
        public static void Reset()
        {
            if (!isInitialized)
            {
                return;
            }

            lock (SyncRoot)
            {
                if (!isInitialized)
                {
                    return;
                }

                isInitialized = false;
                Bootstrapper.Reset();
            }
        }

        private static readonly Object SyncRoot = new Object();
        
        private static IDataServices instance;
        private static bool isInitialized;
    }
}
