using System;
using System.Collections;
using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    ///     Represents one data row in the DataCloud table.
    /// </summary>
    internal class DataRow : IDictionary<string, DataCell>
    {
        private readonly IDictionary<string, DataCell> innerDataCloudCells;
        private readonly string instrument;

        /// <summary>
        ///     Parametrized constructor.
        /// </summary>
        /// <param name="innerDataCloudCells">Inner dictionary of string, DataCloudCell items.</param>
        public DataRow(IDictionary<string, DataCell> innerDataCloudCells)
        {
            // Clone the received dictionary to avoid hacking the collection
            this.innerDataCloudCells = new Dictionary<string, DataCell>(innerDataCloudCells);

            // Pop out instrument from the dictionary because it will be later referred in a dedicated property
            DataCell instrumentCell;
            var found = this.innerDataCloudCells.TryGetValue("instrument", out instrumentCell);
            this.instrument = found ? instrumentCell.ToString() : String.Empty;
            if (found)
            {
                this.innerDataCloudCells.Remove("instrument");
            }
        }

        /// <summary>
        ///     Gets the name of the instrument.
        /// </summary>
        public string Instrument
        {
            get
            {
                return this.instrument;
            }
        }

        public IEnumerable<DataCell> Cells 
        {
            get
            {
                return this.innerDataCloudCells.Values;
            }
        }

        /// <summary>
        ///     Gets the enumerator for inner dictionary of <see cref="DataCell" /> objects.
        /// </summary>
        /// <returns>IEnumerator of KeyValuePair of string, DataCloudCell.</returns>
        public IEnumerator<KeyValuePair<string, DataCell>> GetEnumerator()
        {
            return this.innerDataCloudCells.GetEnumerator();
        }

        /// <summary>
        ///     Gets the enumerator for inner dictionary.
        /// </summary>
        /// <returns>IEnumerator object.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)this.innerDataCloudCells).GetEnumerator();
        }

        /// <summary>
        ///     Adds a KeyValuePair to the dictionary.
        /// </summary>
        /// <param name="item">Item to add.</param>
        public void Add(KeyValuePair<String, DataCell> item)
        {
            this.innerDataCloudCells.Add(item);
        }

        /// <summary>
        ///     Clears the items in the dictionary.
        /// </summary>
        public void Clear()
        {
            this.innerDataCloudCells.Clear();
        }

        /// <summary>
        ///     Determines if the dictionary contains the KeyValuePair item.
        /// </summary>
        /// <param name="item">Item to be checked against.</param>
        /// <returns>True, if item exists in the dictionary, false otherwise.</returns>
        public bool Contains(KeyValuePair<String, DataCell> item)
        {
            return this.innerDataCloudCells.Contains(item);
        }

        /// <summary>
        ///     Copies the items into the provided array.
        /// </summary>
        /// <param name="array">Array to be updated.</param>
        /// <param name="arrayIndex">Start index.</param>
        public void CopyTo(KeyValuePair<String, DataCell>[] array, int arrayIndex)
        {
            this.innerDataCloudCells.CopyTo(array, arrayIndex);
        }

        /// <summary>
        ///     Removes a KeyValuePair item from the dictionary.
        /// </summary>
        /// <param name="item">Item to be removed from the dictionary.</param>
        /// <returns>True, if item is removed. False, otherwise.</returns>
        public bool Remove(KeyValuePair<String, DataCell> item)
        {
            return this.innerDataCloudCells.Remove(item);
        }

        /// <summary>
        ///     Gets count of items in the dictionary.
        /// </summary>
        public int Count
        {
            get
            {
                return this.innerDataCloudCells.Count;
            }
        }

        /// <summary>
        ///     Gets a value indicating the read-only status of dictionary.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this.innerDataCloudCells.IsReadOnly;
            }
        }

        /// <summary>
        ///     Determines whether the dictionary contains KeyValuePair for provided key.
        /// </summary>
        /// <param name="key">Key to look for.</param>
        /// <returns>True, if found. False, otherwise</returns>
        public bool ContainsKey(string key)
        {
            return this.innerDataCloudCells.ContainsKey(key);
        }

        /// <summary>
        ///     Adds a KeyValuePair item to the dictionary.
        /// </summary>
        /// <param name="key">Key of the item.</param>
        /// <param name="value">Value of the item.</param>
        public void Add(string key, DataCell value)
        {
            this.innerDataCloudCells.Add(key, value);
        }

        /// <summary>
        ///     Removes KeyValuePair item from the dictionary.
        /// </summary>
        /// <param name="key">Key of the item to be removed.</param>
        /// <returns>True, if pair is removed. False, otherwise.</returns>
        public bool Remove(string key)
        {
            return this.innerDataCloudCells.Remove(key);
        }

        /// <summary>
        ///     Attempts to extract value for the provided key.
        /// </summary>
        /// <param name="key">Key of the pair we want to extract.</param>
        /// <param name="value">Value to be extracted.</param>
        public bool TryGetValue(string key, out DataCell value)
        {
            return this.innerDataCloudCells.TryGetValue(key, out value);
        }

        /// <summary>
        ///     Gets or sets the item at the provided key.
        /// </summary>
        /// <param name="key">Key of the item to be fetched.</param>
        /// <returns>DataCloudCell for provided key.</returns>
        public DataCell this[string key]
        {
            get
            {
                return this.innerDataCloudCells[key];
            }
            set
            {
                this.innerDataCloudCells[key] = value;
            }
        }

        /// <summary>
        ///     Gets the collection of keys in the dictionary.
        /// </summary>
        public ICollection<string> Keys
        {
            get
            {
                return this.innerDataCloudCells.Keys;
            }
        }

        /// <summary>
        ///     Gets the collection of values in the dictionary.
        /// </summary>
        public ICollection<DataCell> Values
        {
            get
            {
                return this.innerDataCloudCells.Values;
            }
        }
    }
}
