using System;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    internal class DataSubscriptionSetup : DataRequestSetupBase<IRealtimeDataSubscriptionSetup>, IRealtimeDataSubscriptionSetupExtended
    {
        internal DataSubscriptionSetup(IRawRealtimeService realtimeService, ISubscriptionWatchdog collector)
            : base(realtimeService, collector)
        {
        }

        internal string DataModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets the method that is called when data is received and updated.
        /// </summary>
        public IRealtimeDataSubscriptionSetup OnDataUpdated(Action<IRealtimeUpdateDictionary> dataUpdatesCallback) 
        { 
            return this.OnData(dataUpdatesCallback); 
        }


        /// <summary>
        /// Sets the method that is called when a status update is recieved.
        /// </summary>
        public IRealtimeDataSubscriptionSetup OnStatusUpdated(Action<InstrumentStateUpdate> statusUpdatesCallback) 
        { 
            return this.OnStatus(statusUpdatesCallback); 
        }


        /// <summary>
        /// Builds a subscription based on the <see cref="IRealtimeDataSubscriptionSetup"/>. No subscriptions will be started until 
        /// <see cref="IRealtimeDataSubscription.Start "/> is called.
        /// </summary>
        public IRealtimeDataSubscription Create()
        {
            this.ThrowIfNotValidForCreation();

            return new DataSubscription(this.RealtimeService, this.SubscriptionWatchdog, this.Rics, this.Fields, this.IsAllFields,
                                        this.Feed ?? "Q", this.TimeAndDateMode, this.DataReceivedCallback, this.StatusCallback, 
                                        this.ErrorCallback, this.DataModel);
        }

        /// <summary>
        /// Shorthand for creating and starting the request without doing storing the intermediate <see cref="IRealtimeDataSubscription"/>-object.
        /// </summary>
        public IRealtimeDataSubscription CreateAndStart()
        {
            var s = this.Create();
            return s.Start();
        }

        public IRealtimeDataSubscriptionSetup WithDataModel(string dataModel)
        {
            this.DataModel = dataModel;
            return this;
        }
    }
}
