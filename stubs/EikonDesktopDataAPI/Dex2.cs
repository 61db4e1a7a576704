// STAND-IN for the Dex2 COM objects (Dex2Mgr, RData): a data request answers the requested fields of the listed
// instruments from desktop-data.json (TR.CommonName is the instrument's name).
using System;
using System.Linq;
using System.Threading;
using Dex2;
using Newtonsoft.Json.Linq;

namespace EikonDesktopDataAPIStandIn
{
    /// <summary>The Dex2 manager.</summary>
    public class Dex2Mgr : global::Dex2.Dex2Mgr
    {
        private static int lastCookie;

        /// <summary>Returns a new cookie; the logger (often <see cref="System.Reflection.Missing"/>) is ignored.</summary>
        public int Initialize(DEX2_MetadataCaller a_caller, object varILogger)
        {
            return Interlocked.Increment(ref lastCookie);
        }

        /// <summary>Creates a data request.</summary>
        public global::Dex2.RData CreateRData(int lCookie)
        {
            return new RData();
        }
    }

    /// <summary>
    /// A data request: <see cref="Subscribe"/> fills <see cref="Data"/> (one row per instrument, one column per field)
    /// and raises OnUpdate on a pool thread: DE_DS_FULL, or DE_DS_NULL_ERROR with a text for a field no instrument has.
    /// </summary>
    public class RData : global::Dex2.RData
    {
        private object data;

        /// <summary>Raised when the data has arrived or failed.</summary>
        public event _IRDataEvents_OnUpdateEventHandler OnUpdate;

        /// <summary>The instruments (an array).</summary>
        public object InstrumentIDList { get; set; }

        /// <summary>The fields (an array).</summary>
        public object FieldList { get; set; }

        /// <summary>Request parameters (kept, not used).</summary>
        public object RequestParam { get; set; }

        /// <summary>Display parameters (kept, not used).</summary>
        public object DisplayParam { get; set; }

        /// <summary>The data: object[instrument, field].</summary>
        public object Data
        {
            get { return this.data; }
        }

        /// <summary>Computes the data and raises OnUpdate.</summary>
        public void Subscribe(bool UseCache = true)
        {
            string[] instruments = ToList(this.InstrumentIDList);
            string[] fields = ToList(this.FieldList);
            string unknown = fields.FirstOrDefault(f => !InstrumentData.IsKnownField(f));

            object[,] values = new object[instruments.Length, fields.Length];
            for (int i = 0; i < instruments.Length; i++)
            {
                JObject instrument = InstrumentData.Find(instruments[i]);
                for (int f = 0; f < fields.Length; f++)
                    values[i, f] = instrument == null ? null : InstrumentData.FieldValue(instrument, fields[f]);
            }
            this.data = values;

            ThreadPool.QueueUserWorkItem(_ =>
            {
                _IRDataEvents_OnUpdateEventHandler handler = this.OnUpdate;
                if (handler == null)
                    return;
                if (unknown != null)
                    handler(DEX2_DataStatus.DE_DS_NULL_ERROR, "Unknown field: " + unknown);
                else
                    handler(DEX2_DataStatus.DE_DS_FULL, null);
            });
        }

        /// <summary>Requests the data again.</summary>
        public void Refresh()
        {
            this.Subscribe(false);
        }

        private static string[] ToList(object value)
        {
            return ((object[])value).Select(v => Convert.ToString(v)).ToArray();
        }
    }
}
