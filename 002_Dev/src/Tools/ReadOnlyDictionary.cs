using System;
using System.Collections;
using System.Collections.Generic;
using CyvaVio.Desktop.SDK.DataAccess.Properties;

namespace CyvaVio.Desktop.SDK.Tools
{
    /// <summary>
    ///     A read-only view over a dictionary: reads go to the wrapped dictionary, every change throws
    ///     <see cref="NotSupportedException" />.
    /// </summary>
    /// <typeparam name="TKey">The type of the keys.</typeparam>
    /// <typeparam name="TValue">The type of the values.</typeparam>
    public class ReadOnlyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        #region Fields

        private readonly IDictionary<TKey, TValue> dictionary;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes an empty read-only dictionary.
        /// </summary>
        public ReadOnlyDictionary()
            : this(new Dictionary<TKey, TValue>())
        {
        }

        /// <summary>
        ///     Initializes a read-only view over <paramref name="dictionary" />.
        /// </summary>
        /// <param name="dictionary">The dictionary to wrap.</param>
        public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
        {
            Udap.Ipc.Managed.Common.Ensure.ArgumentNotNull(dictionary, "dictionary");
            this.dictionary = dictionary;
        }

        #endregion

        #region Properties

        /// <summary>Gets the number of entries.</summary>
        public int Count
        {
            get { return dictionary.Count; }
        }

        /// <summary>Always true.</summary>
        public bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>Gets the keys.</summary>
        public ICollection<TKey> Keys
        {
            get { return dictionary.Keys; }
        }

        /// <summary>Gets the values.</summary>
        public ICollection<TValue> Values
        {
            get { return dictionary.Values; }
        }

        /// <summary>Gets the value of <paramref name="key" />; setting it throws <see cref="NotSupportedException" />.</summary>
        public TValue this[TKey key]
        {
            get { return dictionary[key]; }
            set { throw NotSupported(); }
        }

        #endregion

        #region Public Methods

        /// <summary>Throws <see cref="NotSupportedException" />.</summary>
        public void Add(TKey key, TValue value)
        {
            throw NotSupported();
        }

        /// <summary>Throws <see cref="NotSupportedException" />.</summary>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            throw NotSupported();
        }

        /// <summary>Throws <see cref="NotSupportedException" />.</summary>
        public void Clear()
        {
            throw NotSupported();
        }

        /// <summary>Throws <see cref="NotSupportedException" />.</summary>
        public bool Remove(TKey key)
        {
            throw NotSupported();
        }

        /// <summary>Throws <see cref="NotSupportedException" />.</summary>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            throw NotSupported();
        }

        /// <summary>Determines whether the dictionary holds <paramref name="item" />.</summary>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return dictionary.Contains(item);
        }

        /// <summary>Determines whether the dictionary holds <paramref name="key" />.</summary>
        public bool ContainsKey(TKey key)
        {
            return dictionary.ContainsKey(key);
        }

        /// <summary>Copies the entries to <paramref name="array" /> from <paramref name="arrayIndex" />.</summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            dictionary.CopyTo(array, arrayIndex);
        }

        /// <summary>Gets the value of <paramref name="key" /> when present.</summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            return dictionary.TryGetValue(key, out value);
        }

        /// <summary>Enumerates the entries.</summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Private Methods

        private static NotSupportedException NotSupported()
        {
            return new NotSupportedException(Resources.NotSupported_ReadOnlyDictionary);
        }

        #endregion
    }
}
