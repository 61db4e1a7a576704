/*
 * Carries one instrument's field updates for a single notification, keyed by field name, together
 * with its RIC and current state. The constructor keeps the caller's field map twice: as passed,
 * for the FieldUpdates sequence, and wrapped in a ReadOnlyDictionary, which answers every
 * dictionary member of the class. FieldUpdates therefore reads the map itself, while the
 * dictionary members go through the wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CyvaVio.Desktop.SDK.Tools;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    public class InstrumentUpdates : IInstrumentUpdates
    {
        /// <summary>
        /// The caller's map as passed in; only FieldUpdates reads it.
        /// </summary>
        private readonly IDictionary<string, FieldUpdate> fieldUpdates;
        private readonly InstrumentState instrumentState;
        private readonly string ric;
        /// <summary>
        /// Wrapper over the same map. Every dictionary member below forwards to it, so what Add,
        /// Remove, Clear and the indexer setter do is whatever the wrapper does.
        /// </summary>
        private readonly ReadOnlyDictionary<String, FieldUpdate> dictionary;

        public InstrumentUpdates(String ric, InstrumentState instrumentState,
                                 IDictionary<String, FieldUpdate> fieldUpdates)
        {
            this.ric = ric;
            // Built straight from the constructor argument, with no null check before it.
            dictionary = new ReadOnlyDictionary<string, FieldUpdate>(fieldUpdates);
            this.instrumentState = instrumentState;
            this.fieldUpdates = fieldUpdates;
        }


        /// <summary>
        /// The RIC of the instrument being updated.
        /// </summary>
        public String Ric
        {
            get { return ric; }
        }


        /// <summary>
        /// The collection of field updates applied.
        /// </summary>
        public IEnumerable<FieldUpdate> FieldUpdates
        {
            // Select is deferred, so each enumeration walks the map as it is at that moment and
            // yields only the values, in the map's own order.
            get { return fieldUpdates.Select(kvp => kvp.Value); }
        }


        /// <summary>
        /// The current state of this instrument.
        /// </summary>
        public InstrumentState State
        {
            get { return instrumentState; }
        }

        #region IDictionary<String,FieldUpdate> Members

        /// <summary>
        /// From here to the end, each member is a one-line pass-through to the wrapper, and none
        /// reads fieldUpdates directly.
        /// </summary>
        public void Add(String key, FieldUpdate value)
        {
            dictionary.Add(key, value);
        }

        public bool ContainsKey(String key)
        {
            return dictionary.ContainsKey(key);
        }

        public ICollection<String> Keys
        {
            get { return dictionary.Keys; }
        }

        public bool Remove(String key)
        {
            return dictionary.Remove(key);
        }

        public bool TryGetValue(String key, out FieldUpdate value)
        {
            return dictionary.TryGetValue(key, out value);
        }

        public ICollection<FieldUpdate> Values
        {
            get { return dictionary.Values; }
        }

        public FieldUpdate this[String key]
        {
            get { return dictionary[key]; }
            set { dictionary[key] = value; }
        }

        public void Add(KeyValuePair<String, FieldUpdate> item)
        {
            dictionary.Add(item);
        }

        public void Clear()
        {
            dictionary.Clear();
        }

        public bool Contains(KeyValuePair<String, FieldUpdate> item)
        {
            return dictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<String, FieldUpdate>[] array,
                           int arrayIndex)
        {
            dictionary.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return dictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return dictionary.IsReadOnly; }
        }

        public bool Remove(KeyValuePair<String, FieldUpdate> item)
        {
            return dictionary.Remove(item);
        }

        public IEnumerator<KeyValuePair<string, FieldUpdate>> GetEnumerator()
        {
            return dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Both enumerators come from the same wrapper; the non-generic one is reached by
            // casting the wrapper to IEnumerable.
            return ((IEnumerable)dictionary).GetEnumerator();
        }

        #endregion
    }
}
