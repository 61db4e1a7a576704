/*
 * Holds an update type, a ric string and the records of one update behind read-only IDataUpdate
 * properties.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    using System.Collections.Generic;
    using System.Diagnostics;

    [DebuggerDisplay( "RIC: {Ric} - Update Type: {UpdateType}" )]
    internal class DataUpdate : IDataUpdate
    {
        private readonly IEnumerable<IData> records;
        private readonly UpdateType updateType;
        private readonly string ric;

        public DataUpdate( UpdateType updateType, IEnumerable<IData> records, string ric )
        {
            this.updateType = updateType;
            // The sequence is stored as given, not copied or enumerated, so a lazy sequence runs
            // again each time Records is enumerated.
            this.records = records;
            this.ric = ric;
        }

        public UpdateType UpdateType { get { return this.updateType; } }
        public IEnumerable<IData> Records { get { return this.records; } }
        public string Ric { get { return this.ric; } }
    }
}
