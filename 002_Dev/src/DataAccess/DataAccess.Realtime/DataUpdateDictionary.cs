/*
 * Presents a string-keyed set of per-instrument updates as an IRealtimeUpdateDictionary, together
 * with a flag saying whether the set is an image. The constructor keeps the caller's dictionary
 * and also wraps it in the tools ReadOnlyDictionary. All IDictionary members forward to that
 * wrapper, while InstrumentUpdates reads the kept dictionary directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolsCollection = CyvaVio.Desktop.SDK.Tools;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    public class DataUpdateDictionary: IRealtimeUpdateDictionary
    {
        private readonly ToolsCollection.ReadOnlyDictionary<string, IInstrumentUpdates> dictionary;
        /// <summary>
        /// The caller's dictionary, held as given; apart from the constructor, only
        /// InstrumentUpdates reads it, and every other member goes through the wrapper.
        /// </summary>
        private readonly IDictionary<string, IInstrumentUpdates> record;
        private readonly bool isImage;
        
        public DataUpdateDictionary(IDictionary<string, IInstrumentUpdates> record, bool isImage)
        {
            this.record = record;
            dictionary = new ToolsCollection.ReadOnlyDictionary<string, IInstrumentUpdates>(record);
            this.isImage = isImage;
        }

        /// <summary>
        /// Projects the values with a deferred Select, so each enumeration walks the record as it
        /// stands at that moment rather than a snapshot taken when the property is read.
        /// </summary>
        public IEnumerable<IInstrumentUpdates> InstrumentUpdates
        {
            get { return record.Select(kvp => kvp.Value); }
        }

        public bool IsImage
        {
            get { return isImage; }
        }

        #region IDictionary<string, IInstrumentUpdates> Wrapping

        public IEnumerator<KeyValuePair<string, IInstrumentUpdates>> GetEnumerator()
        {
            return dictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable) dictionary).GetEnumerator();
        }

        /// <summary>
        /// Add, Clear, Remove and the indexer setter are forwarded to the wrapper unchanged, so
        /// whether they take effect is decided there, not in this class.
        /// </summary>
        public void Add(KeyValuePair<string, IInstrumentUpdates> item)
        {
            dictionary.Add(item);
        }

        public void Clear()
        {
            dictionary.Clear();
        }

        public bool Contains(KeyValuePair<string, IInstrumentUpdates> item)
        {
            return dictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<string, IInstrumentUpdates>[] array, int arrayIndex)
        {
            dictionary.CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<string, IInstrumentUpdates> item)
        {
            return dictionary.Remove(item);
        }

        public int Count
        {
            get { return dictionary.Count; }
        }

        /// <summary>
        /// Reports the wrapper's own answer rather than a fixed value, so it stays consistent with
        /// how the forwarded writes behave.
        /// </summary>
        public bool IsReadOnly
        {
            get { return dictionary.IsReadOnly; }
        }

        public bool ContainsKey(string key)
        {
            return dictionary.ContainsKey(key);
        }

        public void Add(string key, IInstrumentUpdates value)
        {
            dictionary.Add(key, value);
        }

        public bool Remove(string key)
        {
            return dictionary.Remove(key);
        }

        public bool TryGetValue(string key, out IInstrumentUpdates value)
        {
            return dictionary.TryGetValue(key, out value);
        }

        public IInstrumentUpdates this[string key]
        {
            get { return dictionary[key]; }
            set { dictionary[key] = value; }
        }

        public ICollection<string> Keys { get { return dictionary.Keys; }}

        public ICollection<IInstrumentUpdates> Values { get { return dictionary.Values; } }
        #endregion
    }
}
