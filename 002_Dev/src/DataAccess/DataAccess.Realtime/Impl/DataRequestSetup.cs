using System;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    internal class DataRequestSetup : DataRequestSetupBase<IRealtimeDataRequestSetup>, IRealtimeDataRequestSetup
    {
        internal DataRequestSetup(IRawRealtimeService realtimeService, ISubscriptionWatchdog watchdog) 
            : base(realtimeService, watchdog)
        {
        }
        
        /// <summary>
        /// Sets the method that is called when the data is received.
        /// </summary>
        public IRealtimeDataRequestSetup OnDataReceived(Action<IRealtimeUpdateDictionary> dataReceivedCallback)
        {
            return this.OnData(dataReceivedCallback);
        }

        /// <summary>
        /// Sets the method that is called when the status is received.
        /// </summary>
        public IRealtimeDataRequestSetup OnStatusReceived(Action<InstrumentStateUpdate> statusReceivedCallback)
        {
            return this.OnStatus(statusReceivedCallback);
        }

        /// <summary>
        /// Builds a request based on the <see cref="IRealtimeDataRequestSetup"/>. No requests will be sent until 
        /// <see cref="IRealtimeDataRequest.Send"/> is called.
        /// </summary>
        public IRealtimeDataRequest Create()
        {
            ThrowIfNotValidForCreation();

            return new DataRequest(this.RealtimeService, this.SubscriptionWatchdog, this.Rics, this.Fields, 
                this.IsAllFields, this.Feed ?? "Q", this.TimeAndDateMode, this.DataReceivedCallback, 
                this.StatusCallback, this.ErrorCallback);
        }

        
        /// <summary>
        /// Shorthand for creating and sending the request without doing storing the intermediate <see cref="IRealtimeDataRequest"/>-object.
        /// </summary>
        public IRealtimeDataRequest CreateAndSend()
        {
            return this.Create().Send();
        }

    }
}
