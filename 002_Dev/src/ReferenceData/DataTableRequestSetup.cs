using System;
using System.Collections.Generic;
using System.Threading;
using CyvaVio.Desktop.SDK.DataAccess.ReferenceData.Interval;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// Fluent setup of a data table request; <see cref="Send"/> hands it to the <see cref="DataTableRequestFactory"/>.
    /// </summary>
    internal class DataTableRequestSetup : IDataTableRequestSetup
    {
        #region Fields

        private readonly DataTableRequestFactory dataTableRequestFactory;
        private readonly List<string> instruments = new List<string>();
        private readonly List<string> fields = new List<string>();
        private bool normalized = true;
        private DataTableIntervalSetup intervalRoot;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTableRequestSetup"/> class.
        /// </summary>
        /// <param name="dataTableRequestFactory">The factory that sends the request.</param>
        public DataTableRequestSetup(DataTableRequestFactory dataTableRequestFactory)
        {
            this.dataTableRequestFactory = dataTableRequestFactory;
        }

        #endregion

        #region Public Methods

        /// <summary>Adds an instrument.</summary>
        public IDataTableRequestSetup WithInstrument(string instrument)
        {
            Ensure.ArgumentNotNull(instrument, "instrument");
            instruments.Add(instrument);
            return this;
        }

        /// <summary>Adds instruments.</summary>
        public IDataTableRequestSetup WithInstruments(IEnumerable<string> instruments)
        {
            Ensure.ArgumentNotNull(instruments, "instruments");
            this.instruments.AddRange(instruments);
            return this;
        }

        /// <summary>Adds instruments.</summary>
        public IDataTableRequestSetup WithInstruments(string instrument, params string[] additionalInstruments)
        {
            return WithInstrument(instrument).WithInstruments(additionalInstruments ?? new string[0]);
        }

        /// <summary>Adds a field.</summary>
        public IDataTableRequestSetup WithField(string field)
        {
            Ensure.ArgumentNotNull(field, "field");
            fields.Add(field);
            return this;
        }

        /// <summary>Adds fields.</summary>
        public IDataTableRequestSetup WithFields(IEnumerable<string> fields)
        {
            Ensure.ArgumentNotNull(fields, "fields");
            this.fields.AddRange(fields);
            return this;
        }

        /// <summary>Adds fields.</summary>
        public IDataTableRequestSetup WithFields(string field, params string[] additionalFields)
        {
            return WithField(field).WithFields(additionalFields ?? new string[0]);
        }

        /// <summary>Sets whether the table is normalized (default true).</summary>
        public IDataTableRequestSetup WithNormalization(bool normalize = true)
        {
            normalized = normalize;
            return this;
        }

        /// <summary>Starts the choice of the interval the fields are requested over.</summary>
        public IDataTableIntervalSetup WithInterval()
        {
            return intervalRoot = new DataTableIntervalSetup(this);
        }

        /// <summary>Sends the request.</summary>
        public IDataTableRequest Send(Action<DataTableResponse> dataTableResponse)
        {
            Ensure.ArgumentNotNull(dataTableResponse, "dataTableResponse");

            return dataTableRequestFactory.RequestDataTable(dataTableResponse, normalized, instruments, fields,
                intervalRoot != null ? intervalRoot.GetSettings() : null, new CancellationTokenSource());
        }

        #endregion
    }
}
