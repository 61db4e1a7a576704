using System;
using System.Linq;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Desktop.SDK.DataAccess.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    internal abstract class DataRequestSetupBase<TSetup> where TSetup : class
    {
        private readonly IRawRealtimeService realtimeService;
        private readonly ISubscriptionWatchdog watchdog;
        private System.Collections.Generic.IEnumerable<string> currentFields;
        private bool currentIsAllFields = true;

        protected DataRequestSetupBase(IRawRealtimeService realtimeService, ISubscriptionWatchdog watchdog)
        {
            Ensure.ArgumentNotNull(realtimeService, "realtimeService");
            Ensure.ArgumentNotNull(watchdog, "watchdog");

            this.realtimeService = realtimeService;
            this.watchdog = watchdog;

            // Default TimeAndDateMode just in case the users does not set it.
            this.TimeAndDateMode = TimeAndDateMode.UserLocalTimeAndDate;
        }

        protected ISubscriptionWatchdog SubscriptionWatchdog
        {
            get { return watchdog; }
        }

        protected IRawRealtimeService RealtimeService
        {
            get { return realtimeService; }
        }

        protected System.Collections.Generic.IEnumerable<string> Rics
        {
            get;
            private set;
        }

        protected System.Collections.Generic.IEnumerable<string> Fields
        {
            get { return currentFields; }
            private set { currentFields = value; currentIsAllFields = false; }
        }

        protected bool IsAllFields
        {
            get { return currentIsAllFields; }
            private set { currentIsAllFields = value; currentFields = null; }
        }

        protected string Feed
        {
            get;
            private set;
        }

        protected TimeAndDateMode TimeAndDateMode
        {
            get;
            private set;
        }

        protected Action<IRealtimeUpdateDictionary> DataReceivedCallback
        {
            get;
            set;
        }

        protected Action<InstrumentStateUpdate> StatusCallback
        {
            get;
            set;
        }

        protected Action<RealtimeDataError> ErrorCallback
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the rics(s) which will be requested or subscribed to.
        /// </summary>
        public TSetup WithRics(System.Collections.Generic.IEnumerable<string> rics)
        {
            Ensure.ArgumentNotNull(rics, "rics");
            var ricsList = rics.ToList();
            Ensure.Is<ArgumentException>(ricsList.All(r => r != null), "rics contains one or more null values.", "rics");

            this.Rics = ricsList;
            return this as TSetup;
        }

        /// <summary>
        /// Sets the rics(s) which will be requested or subscribed to.
        /// </summary>
        public TSetup WithRics(string ric, params string[] additionalRics)
        {
            Ensure.ArgumentNotNull(ric, "ric");
            Ensure.Is<ArgumentException>(additionalRics == null || additionalRics.All(r => r != null), 
                "additionalRics contains one or more null values.", "additionalRics");

            return WithRics(ParameterHelper.ToEnumerable(ric, additionalRics));
        }

        /// <summary>
        /// Sets a single ric which will be requested or subscribed to.
        /// </summary>
        public TSetup WithRic(string ric)
        {
            return WithRics(ric, new string[0]);
        }

        /// <summary>
        /// Sets the Field(s) which will be requested or subscribed to.
        /// </summary>
        public TSetup WithFields(System.Collections.Generic.IEnumerable<string> fields)
        {
            Ensure.ArgumentNotNull(fields, "fields");
            var fieldsList = fields.ToList();
            Ensure.Is<ArgumentException>(fieldsList.All(f => f != null), 
                "fields contains one or more null values.", "fields");

            // This sets Fields and resets IsAllFields to false
            this.Fields = fieldsList; 

            return this as TSetup;
        }

        /// <summary>
        /// Sets the Field(s) which will be requested or subscribed to.
        /// </summary>
        public TSetup WithFields(string field, params string[] additionalFields)
        {
            Ensure.ArgumentNotNull(field, "field");
            Ensure.Is<ArgumentException>(additionalFields == null || additionalFields.All(r => r != null), 
                "additionalFields contains one or more null values.", "additionalFields");

            return WithFields(ParameterHelper.ToEnumerable(field, additionalFields));
        }

        /// <summary>
        /// Sets a single field which will be requested or subscribed to.
        /// </summary>
        public TSetup WithField(string field)
        {
            return WithFields(field, new string[0]);
        }

        /// <summary>
        /// Uses all fields for the instrument(s).
        /// </summary>
        public TSetup WithAllFields()
        {
            // This sets IsAllFields and resets Fields to null
            IsAllFields = true;
            
            return this as TSetup;
        }

        /// <summary>
        /// Specifies the <paramref name="feed"/>.
        /// </summary>
        public TSetup WithFeed(string feed)
        {
            Feed = feed;

            return this as TSetup;
        }


        /// <summary>
        /// Specifies the global Time and DateMode <paramref name="timeAndDateMode"/>.
        /// </summary>
        public TSetup WithDateAndTimeMode(TimeAndDateMode timeAndDateMode)
        {
            TimeAndDateMode = timeAndDateMode;

            return this as TSetup;
        }

        public TSetup OnError(Action<RealtimeDataError> errorCallback)
        {
            ErrorCallback = errorCallback;

            return this as TSetup;
        }

        protected TSetup OnData(Action<IRealtimeUpdateDictionary> dataCallback)
        {
            DataReceivedCallback = dataCallback;

            return this as TSetup;
        }

        protected TSetup OnStatus(Action<InstrumentStateUpdate> statusCallback)
        {
            StatusCallback = statusCallback;

            return this as TSetup;
        }

        protected void ThrowIfNotValidForCreation()
        {
            Ensure.Is<InvalidOperationException>(Rics != null && Rics.Any(), 
                "Rics must be set before creating a realtime data subscription.");
        }
    }
}
