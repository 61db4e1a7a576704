using System;
using CyvaVio.Desktop.SDK.DataAccess.Realtime;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    #region IDataServices

    /// <summary>
    ///     Contract for interacting with Data Services.
    /// </summary>
    public interface IDataServices : IDisposable
    {
        #region Properties

        /// <summary>
        ///     Gets a value that indicates if Data Services have been initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        ///     Gets the realtime data service.
        /// </summary>
        IRealtimeService Realtime { get; }

        /// <summary>
        ///     Gets the time series data service.
        /// </summary>
        ITimeSeriesDataService TimeSeries { get; }

        /// <summary>
        ///     Gets the reference data service.
        /// </summary>
        IReferenceDataService ReferenceData { get; }
        
        /// <summary>
        ///     Gets the current state of the data services
        /// </summary>
        DataServicesState State { get; }

        #endregion
        
        #region EventHandlers

        event EventHandler<DataServicesStateChangedEventArgs> StateChanged;

        #endregion
        
        #region Methods

        /// <summary>
        ///     Initializes the instance, setting it up to use the specified application code.
        /// </summary>
        /// <param name="applicationCode"> The application code. </param>
        void Initialize(string applicationCode);

        #endregion
    }

    #endregion

    #region IInternalDataServices

    /// <summary>
    ///     Contract for interacting with internal Data Services.
    /// </summary>
    internal interface IInternalDataServices : IDataServices
    {
        #region Methods

        /// <summary>
        ///     Initializes the instance asynchronously, setting it up to use the specified application code.
        /// </summary>
        /// <param name="applicationCode"> The application code. </param>
        /// <param name="connectionCallback">
        ///     The callback to be invoked when progression is made.
        /// </param>
        System.Threading.Tasks.Task InitializeAsync(string applicationCode, Action<IConnectionInformation> connectionCallback);

        #endregion
    }

    #endregion
}
