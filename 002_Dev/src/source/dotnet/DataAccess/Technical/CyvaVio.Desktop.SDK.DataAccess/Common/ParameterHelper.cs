/*
 * Builds a lazily evaluated sequence of one item followed by any extra items, so single values can
 * go where a sequence is expected.
 */
using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    internal static class ParameterHelper
    {
        internal static IEnumerable<T> ToEnumerable<T>(this T item, params T[] additionalItems)
        {
            yield return item;

            // Passing null explicitly as the params array yields only the first item.
            if (additionalItems == null)
            {
                yield break;
            }

            foreach (var x in additionalItems)
            {
                yield return x;
            }                
        }
    }
}
