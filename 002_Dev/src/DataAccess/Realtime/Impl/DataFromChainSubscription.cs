namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using global::Common.Logging;
    using CyvaVio.Udap.Ipc.Managed.Common;
    using CyvaVio.Eikon.Ipc;
    using TimeAndDateMode = CyvaVio.Desktop.SDK.DataAccess.Realtime.TimeAndDateMode;

    /// <summary>
    /// Creates a combination of Realtime and Chain data requests for a given Chain.
    /// </summary>
    internal class DataFromChainSubscription : IRealtimeDataFromChainSubscription, IDisposable
    {
        #region Static members

        /// <summary>
        /// Logger for this instance.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        #endregion Static members

        #region Instance members

        /// <summary>
        /// User sets call back function to be called when there are Chain updates. Optional.
        /// </summary>
        private readonly Action<ChainWithDataChunk> chainWithDataUpdatesCallback;

        /// <summary>
        /// Chain subscription 
        /// </summary>
        private readonly IChainSubscription chainSubscription;

        /// <summary>
        /// Constituents management object
        /// </summary>
        private readonly ConstituentsManagement constituentsManagement;

        /// <summary>
        /// User callback which will be fired when data is received
        /// </summary>
        private readonly Action<IRealtimeUpdateDictionary> dataReceivedCallback;

        /// <summary>
        /// Service creating this setup object.
        /// </summary>
        private readonly IRealtimeDataService realtimeService;

        /// <summary>
        /// Holds the latest updates received from underlying realtime subscription.
        /// </summary>
        private readonly IDictionary<string, IDictionary<string, FieldUpdate>> realtimeUpdateDictionary;

        /// <summary>
        /// User callback which will be fired when error is received for subscription
        /// </summary>
        private readonly Action<DataFromChainError> requestErrorCallback;

        /// <summary>
        /// User callback which will be fired when status is received
        /// </summary>
        private readonly Action<InstrumentStateUpdate> statusUpdatesCallback;

        /// <summary>
        /// Instance for realtime service
        /// </summary>
        private IRealtimeDataSubscription dataSubscription;

        /// <summary>
        /// Setup of the data subscription
        /// </summary>
        private IRealtimeDataSubscriptionSetup dataSubscriptionSetup;

        private bool disposed;

        #endregion Instance members

        #region Constructors

        /// <summary>
        /// Setup a combination of chain subscription and realtime subscription for all the constituents of the chain with additional data
        /// </summary>
        /// <param name="chainService">The chain service</param>
        /// <param name="realtimeService">The reatime service</param>
        /// <param name="chainRic">Name of the chain to subscribe for</param>
        /// <param name="includeHeader">If true, the header line of the chain will also be returned</param>
        /// <param name="fields">Fid fields to subscribe for, null if <param name="isAllFields"></param> is true</param>
        /// <param name="isAllFields">If true, instruct <see cref="IRealtimeDataService"/> subscribe for all fields, otherwise, only <param name="fields"></param>
        ///   will be subscribed</param>
        /// <param name="feed">The feed name to subscribe for</param>
        /// <param name="timeAndDateMode">Behaviour of timestamps for the response messages</param>
        /// <param name="dataReceivedCallback">User callback function which will be called when update comes</param>
        /// <param name="statusUpdatesCallback">User callback function which will be called when status update comes</param>
        /// <param name="requestErrorCallback">User callback function which will be called when error occurs</param>
        /// <param name="chainWithDataUpdatesCallback">User callback function which will be called when a chain update comes.</param>
        public DataFromChainSubscription(
            IChainService chainService,
            IRealtimeDataService realtimeService,
            string chainRic,
            bool includeHeader,
            IEnumerable<string> fields,
            bool isAllFields,
            string feed,
            TimeAndDateMode timeAndDateMode,
            Action<IRealtimeUpdateDictionary> dataReceivedCallback,
            Action<InstrumentStateUpdate> statusUpdatesCallback,
            Action<DataFromChainError> requestErrorCallback,
            Action<ChainWithDataChunk> chainWithDataUpdatesCallback)
        {
            Ensure.ArgumentNotNull(chainService, "chainService");
            Ensure.ArgumentNotNull(realtimeService, "realtimeService");
            Ensure.ArgumentNotNull(chainRic, "chainRic");

            if (isAllFields == false)
            {
                Ensure.ArgumentNotNullOrEmpty(fields, "fields");
            }
            else
            {
                // When all fields are requested, a field list must not be given at all.
                Ensure.Is<ArgumentException>(fields == null, new object[] { "fields should be null when all fields are requested.", "fields" });
            }

            Ensure.ArgumentNotNull(feed, "feed");

            this.realtimeService = realtimeService;
            this.Ric = chainRic;
            this.IncludeHeader = includeHeader;
            this.Feed = feed;
            // Copying into a HashSet drops duplicate field names, and a null input becomes an
            // empty set, so Fields is never null.
            this.Fields = fields == null ? new HashSet<string>() : new HashSet<string>(fields);
            // Fields is never null here, so a non-empty set forces false and an empty one keeps
            // the flag; for example, isAllFields true with fields null gives an empty set and
            // IsAllFields stays true.
            this.IsAllFields = this.Fields != null && this.Fields.Any() ? false : isAllFields;
            this.TimeAndDateMode = timeAndDateMode;

            this.dataReceivedCallback = dataReceivedCallback;
            this.statusUpdatesCallback = statusUpdatesCallback;
            this.requestErrorCallback = requestErrorCallback;
            this.chainWithDataUpdatesCallback = chainWithDataUpdatesCallback;

            this.IsRunning = false;
            
            // Ric must already be assigned, because the chain setup reads it here.
            var chainSubscriptionSetup = chainService.SetupChainSubscription(this.Ric);

            chainSubscriptionSetup.WithHeader(this.IncludeHeader)
                .WithFeed(this.Feed)
                .OnDataUpdated(this.UpdateAction);

            if (this.requestErrorCallback != null)
            {
                // Chain errors and data subscription errors reach the same user callback, both
                // wrapped in DataFromChainError.
                chainSubscriptionSetup.OnError(error => this.requestErrorCallback(new DataFromChainError(error)));
            }

            this.chainSubscription = chainSubscriptionSetup.Create();
            // The data subscription is created lazily from chain updates, not here.
            this.dataSubscription = null;
            this.dataSubscriptionSetup = null;
            this.constituentsManagement = new ConstituentsManagement();
            this.realtimeUpdateDictionary = new Dictionary<string, IDictionary<string, FieldUpdate>>();
        }

        /// <summary>
        /// Gets the chain constituent data manager.
        /// </summary>
        /// <value>Management 
        /// object to resolve constituents</value>
        public ConstituentsManagement ConstituentsManagement
        {
            get { return this.constituentsManagement; }
        }

        /// <summary>
        /// Releases the chain subscription and the realtime data subscription.
        /// </summary>
        public void Dispose()
        {
            if (!this.disposed)
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
                // The flag is set only after Dispose(true) returns; if that throws, a later
                // Dispose call runs the release again.
                this.disposed = true;
            }
        }

        /// <summary>
        /// The name of the Chain to request for.
        /// </summary>
        public string Ric { get; private set; }

        /// <summary>
        /// Gets the feed to extract data from.
        /// </summary>
        public string Feed { get; private set; }

        /// <summary>
        /// true - Header is returned
        /// </summary>
        public bool IncludeHeader { get; private set; }

        /// <summary>
        /// Gets or Sets the list of the individual fields to return from the response.
        /// <para>Not used when <see cref="IsAllFields"/> is true.</para>
        /// </summary>
        public IEnumerable<string> Fields { get; private set; }

        /// <summary>
        /// If true, all available fields are returner, if false-only those given in Fields are returned
        /// </summary>
        public bool IsAllFields { get; private set; }

        /// <summary>
        /// Running status (default is false)
        /// <para>Value <c>true</c> means that the subscriptions is open and callbacks are fired</para>
        /// <para>Value <c>false</c> means that the subscriptions is closed and callbacks are NOT fired</para>
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Gets or Sets the behavior of the timestamps contained in the response message from RDP.
        /// </summary>
        public TimeAndDateMode TimeAndDateMode { get; private set; }

        /// <summary>
        /// Start subscription, initiated subscription starts to deliver data update notifications, which results in that
        /// the specified callbacks of <see cref="SetupDataSubscription"/> methods are executed
        /// </summary>
        /// <returns>The <see cref="IRealtimeDataFromChainSubscription"/>, that can be used for monitoring and
        /// control of subscription</returns>
        public IRealtimeDataFromChainSubscription Start()
        {
            this.ThrowIfDisposed();

            if (!this.IsRunning)
            {
                // The flag is set before starting, so any chunk delivered while Start runs passes
                // the IsRunning check in UpdateAction.
                this.IsRunning = true;

                this.chainSubscription.Start();

                // Before the last chain chunk there is no data subscription; it is created already
                // started later.
                if (this.dataSubscription != null)
                {
                    this.dataSubscription.Start();
                }
            }

            return this;
        }

        /// <summary>
        /// Suspend subscription. Stops delivery of data updates. Method <see cref="Start()"/> can be used to
        /// resume the subscription
        /// <para>When setting the value to <c>false</c>, chain subscriptions and realtime subscription are suspended, and no updates are delivered. However these
        /// subscriptions are only suspended not destroyed and no release call required to
        /// </para>
        /// </summary>
        /// <returns>The <see cref="IRealtimeDataFromChainSubscription"/>, that can be used for monitoring and
        /// control of subscription</returns>
        public IRealtimeDataFromChainSubscription Stop()
        {
            this.ThrowIfDisposed();

            if (this.IsRunning)
            {
                // The flag is cleared first, so callbacks arriving while the subscriptions stop
                // are ignored.
                this.IsRunning = false;
                this.chainSubscription.Stop();
                
                if (this.dataSubscription != null)
                {
                    this.dataSubscription.Stop();
                }
            }

            return this;
        }

        #endregion Constructors

        /// <summary>
        /// Takes an update from the chain subscription, update the optained data subscription of fire the user call back if set.
        /// </summary>
        /// <param name="chainChunk">The chain udpate</param>
        private void UpdateAction(ChainChunk chainChunk)
        {
            // Chunks arriving while stopped are dropped entirely, and the constituent list is not
            // updated for them either.
            if (!this.IsRunning)
            {
                return;
            }

            // Produces the RICs that entered or left the chain with this chunk; both sets are
            // empty when nothing changed.
            this.ConstituentsManagement.UpdateConstituents(chainChunk, out var ricsToAdd, out var ricsToRemove);

            // The data subscription setup is built lazily on the first chain chunk and reused for
            // all later chunks.
            if (this.dataSubscriptionSetup == null)
            {
                this.SetupDataSubscription();
            }

            // Once the data subscription exists, each later chunk only applies its difference of
            // added and removed RICs.
            if (this.dataSubscription != null)
            {
                this.ModifySybscription(ricsToRemove, ricsToAdd);
            }
            else if (chainChunk.IsLast)
            {
                this.CreateSubscription();
            }
            
            // Each constituent is paired with the latest value stored per field; a RIC with no
            // stored entry gets an empty list.
            this.chainWithDataUpdatesCallback?.Invoke(
                new ChainWithDataChunk(
                    chainChunk.ChainRic,
                    chainChunk.IsLast,
                    chainChunk.Updates.Select(u => this.realtimeUpdateDictionary.TryGetValue(u.Ric, out var dataUpates)
                            ? new ConstituentWithDataUpdate(u, dataUpates.Values)
                            : new ConstituentWithDataUpdate(u, new List<FieldUpdate>()))));
        }

        /// <summary>
        /// Create a new data subscription object with all the chain constituents
        /// </summary>
        private void CreateSubscription()
        {
            foreach (var ric in this.ConstituentsManagement.ChainConstituents)
            {
                // Add throws on a duplicate RIC; entries only exist after the data subscription is
                // created, so the dictionary starts empty here.
                this.realtimeUpdateDictionary.Add(ric, new Dictionary<string, FieldUpdate>());
            }

            this.dataSubscriptionSetup.WithRics(this.ConstituentsManagement.ChainConstituents);
            // The subscription is created already started, because this only runs from
            // UpdateAction while IsRunning is true.
            this.dataSubscription = this.dataSubscriptionSetup.CreateAndStart();
        }

        /// <summary>
        /// Remove or add new RICs to the existing data subscription
        /// </summary>
        /// <param name="ricsToRemove">List of RICs to remove</param>
        /// <param name="ricsToAdd">List of RICs to add</param>
        private void ModifySybscription(
            HashSet<string> ricsToRemove,
            HashSet<string> ricsToAdd)
        {
            if (ricsToRemove.Any())
            {
                // RICs are unsubscribed before their entries are dropped; updates that still
                // arrive for them find no entry and are not stored.
                this.dataSubscription.RemoveRics(ricsToRemove);

                foreach (var ric in ricsToRemove)
                {
                    this.realtimeUpdateDictionary.Remove(ric);
                }
            }

            if (ricsToAdd.Any())
            {
                this.dataSubscription.AddRics(ricsToAdd);

                foreach (var ric in ricsToAdd)
                {
                    // The indexer replaces any existing entry, so a RIC that is added again starts
                    // with no stored field values.
                    this.realtimeUpdateDictionary[ric] = new Dictionary<string, FieldUpdate>();
                }
            }
        }

        /// <summary>
        /// Setup the data subscription for the first time
        /// </summary>
        private void SetupDataSubscription()
        {
            this.dataSubscriptionSetup = this.realtimeService.SetupDataSubscription();

            if (this.IsAllFields)
            {
                this.dataSubscriptionSetup.WithAllFields();
            }
            else
            {
                this.dataSubscriptionSetup.WithFields(this.Fields);
            }

            this.dataSubscriptionSetup.WithDateAndTimeMode(this.TimeAndDateMode)
                .WithFeed(this.Feed);

            this.SetDataCallback();
            this.SetErrorCallback();
            this.SetStatusCallback();
        }

        /// <summary>
        /// Set the data call back only if the user request it
        /// </summary>
        private void SetDataCallback()
        {
            if (this.dataReceivedCallback != null)
            {
                this.dataSubscriptionSetup.OnDataUpdated(this.OnDataUpdated);
            }
        }

        /// <summary>
        /// Set the status call back only if the user request it
        /// </summary>
        private void SetStatusCallback()
        {
            if (this.statusUpdatesCallback != null)
            {
                this.dataSubscriptionSetup.OnStatusUpdated(
                    statusUpdated =>
                        {
                            // Status updates are dropped while the subscription is stopped.
                            if (this.IsRunning)
                            {
                                this.statusUpdatesCallback(statusUpdated);
                            }
                        });
            }
        }

        /// <summary>
        /// Set the error call back only if the user request it
        /// </summary>
        private void SetErrorCallback()
        {
            if (this.requestErrorCallback != null)
            {
                this.dataSubscriptionSetup.OnError(error => this.requestErrorCallback(new DataFromChainError(error)));
            }
        }

        /// <summary>
        /// Sotre the updates in the local object and fire the user's callback function
        /// </summary>
        /// <param name="dataUpdated">The update provide by the realtime service</param>
        private void OnDataUpdated(IRealtimeUpdateDictionary dataUpdated)
        {
            foreach (var instrument in dataUpdated.InstrumentUpdates)
            {
                // Updates for RICs without an entry are not stored but are still passed to the
                // user callback below.
                bool fetched = this.realtimeUpdateDictionary.TryGetValue(instrument.Ric, out var dictionary);
                if (fetched)
                {
                    foreach (var update in instrument.FieldUpdates)
                    {
                        // A null field cannot be used as a Dictionary key, so such updates are
                        // skipped.
                        if (update.Field != null)
                        {
                            dictionary[update.Field] = update;
                        }
                    }
                }
            }

            // Values are stored even while stopped, so the snapshots in chain updates stay
            // current; only the user callback is suppressed.
            if (this.IsRunning)
            {
                // This handler is only registered when dataReceivedCallback is not null.
                this.dataReceivedCallback(dataUpdated);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Logger.Debug(CultureInfo.InvariantCulture, m => m("Dispose"));

                // Clearing the flag makes callbacks that are still in flight ignore their updates.
                this.IsRunning = false;

                this.chainSubscription.Dispose();
                // The data subscription is null if the last chain chunk never arrived.
                if (this.dataSubscription != null)
                {
                    this.dataSubscription.Dispose();
                }
            }
        }

        /// <summary>
        /// Throws the ObjectDisposedException exception if this object is currently disposed.
        /// </summary>
        protected void ThrowIfDisposed()
        {
            // Start and Stop throw once the object has been disposed.
            Ensure.ObjectNotDisposed(this, this.disposed);
        }
    }
}
