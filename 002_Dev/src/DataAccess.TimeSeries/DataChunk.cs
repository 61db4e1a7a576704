/*
 * Read-only carrier for one batch of time-series records for a single RIC, with a flag telling
 * whether it is the final batch; all three values are set once in the constructor and only read
 * afterwards.
 */
using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    public class DataChunk
    {
        private readonly bool isLast;
        private readonly IEnumerable<IData> records;
        private readonly string ric;

        public DataChunk(bool isLast, IEnumerable<IData> records, string ric)
        {
            this.isLast = isLast;
            this.records = records;
            this.ric = ric;
        }

        public bool IsLast
        {
            get { return this.isLast; }
        }

        public IEnumerable<IData> Records
        {
            get { return this.records; }
        }

        public string Ric
        {
            get { return ric; }
        }
    }
}
