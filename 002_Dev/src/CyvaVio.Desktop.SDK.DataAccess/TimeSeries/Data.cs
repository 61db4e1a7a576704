using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    /// <summary>
    /// A read-only time series record: field name to field value. Base of the typed records.
    /// </summary>
    public class Data : IData
    {
        #region Fields

        private readonly IDictionary<string, object> fields;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Data"/> class from the fields of a record.
        /// </summary>
        /// <param name="record">The fields of the record.</param>
        /// <param name="timezone">
        /// The time zone the record's times are given in: GMT times are marked UTC. A record that is already an
        /// <see cref="IData"/> keeps the marks it was given.
        /// </param>
        public Data(IDictionary<string, object> record, TimezoneType timezone)
        {
            Ensure.ArgumentNotNull(record, "record");

            var kind = timezone == TimezoneType.GMT ? DateTimeKind.Utc : DateTimeKind.Unspecified;
            this.fields = record.ToDictionary(
                p => p.Key,
                p => p.Value is DateTime && !(record is IData) ? DateTime.SpecifyKind((DateTime)p.Value, kind) : p.Value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Data"/> class from a record received from the time series service.
        /// </summary>
        /// <param name="record">The received record.</param>
        /// <param name="timezone">The time zone the record's times are given in.</param>
        internal Data(TSDataRecord record, TimezoneType timezone)
            : this(record == null ? null : record.ToDictionary(), timezone)
        {
        }

        #endregion

        #region IDictionary Members

        /// <summary>Gets the value of a field.</summary>
        public object this[string key]
        {
            get { return this.fields[key]; }
            set { throw ReadOnly(); }
        }

        /// <summary>Gets the field names.</summary>
        public ICollection<string> Keys
        {
            get { return this.fields.Keys; }
        }

        /// <summary>Gets the field values.</summary>
        public ICollection<object> Values
        {
            get { return this.fields.Values; }
        }

        /// <summary>Gets the number of fields (explicit: a bar's Count is its 'COUNT' field).</summary>
        int ICollection<KeyValuePair<string, object>>.Count
        {
            get { return this.fields.Count; }
        }

        /// <summary>Gets a value indicating that the record is read-only (always true).</summary>
        public bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>Tells whether the record holds the field.</summary>
        public bool ContainsKey(string key)
        {
            return this.fields.ContainsKey(key);
        }

        /// <summary>Gets the value of a field, if the record holds it.</summary>
        public bool TryGetValue(string key, out object value)
        {
            return this.fields.TryGetValue(key, out value);
        }

        /// <summary>Tells whether the record holds the field with the value.</summary>
        public bool Contains(KeyValuePair<string, object> item)
        {
            return this.fields.Contains(item);
        }

        /// <summary>Copies the fields to an array.</summary>
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            this.fields.CopyTo(array, arrayIndex);
        }

        /// <summary>Enumerates the fields.</summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return this.fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>Not supported: the record is read-only.</summary>
        public void Add(string key, object value)
        {
            throw ReadOnly();
        }

        /// <summary>Not supported: the record is read-only.</summary>
        public void Add(KeyValuePair<string, object> item)
        {
            throw ReadOnly();
        }

        /// <summary>Not supported: the record is read-only.</summary>
        public bool Remove(string key)
        {
            throw ReadOnly();
        }

        /// <summary>Not supported: the record is read-only.</summary>
        public bool Remove(KeyValuePair<string, object> item)
        {
            throw ReadOnly();
        }

        /// <summary>Not supported: the record is read-only.</summary>
        public void Clear()
        {
            throw ReadOnly();
        }

        #endregion

        #region Private Methods

        private static NotSupportedException ReadOnly()
        {
            return new NotSupportedException("A time series record is read-only.");
        }

        #endregion
    }
}
