/*
 * Adds get-or-insert and typed-lookup helpers to generic dictionaries. Both GetOrAdd overloads end
 * in the factory version, which checks and inserts under the collection's SyncRoot lock, so
 * callers sharing that lock root add a key only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using CyvaVio.Desktop.SDK.DataAccess.Properties;

namespace CyvaVio.Desktop.SDK
{
	internal static class DictionaryExtensions
	{
		internal static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key, TValue value)
		{
			// The ready value is wrapped in a factory, so it is already computed even when the key
			// exists.
			Func<TKey, TValue> valueFactory = factoryKey => value;
			return source.GetOrAdd(key, valueFactory);
		}

		internal static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key, Func<TKey, TValue> valueFactory)
		{
            // Only dictionaries that also implement ICollection expose a SyncRoot; any other is
            // rejected with ArgumentException.
            var collection = source as ICollection;

		    if (collection == null)
		    {
		        var message = string.Format(CultureInfo.CurrentCulture, Resources.Argument_SourceMustBeICollection, "source");
		        throw new ArgumentException(message, "source");
		    }

            // this is needed in case the source class's SyncRoot implementation behaves the way ICollection.SyncRoot documentation describes. 
            lock (collection.SyncRoot)
            {
                if (!source.ContainsKey(key))
                {
                    var value = valueFactory(key);
                    source.Add(key, value);
                }

                // When the key was already present, the stored value is returned and the factory
                // is never called.
                return source[key];
            }
		}

        internal static bool TryGetValue<TKey, TValue, TCastedValue>(this IDictionary<TKey, TValue> source, TKey key, out TCastedValue value)
            where TCastedValue : TValue
        {
            TValue dictionaryValue;
            var result = source.TryGetValue(key, out dictionaryValue);

            if (result)
            {
                value = (TCastedValue)dictionaryValue;
            }
            else
            {
                value = default(TCastedValue);
            }

            return result;
        }
	}
}
