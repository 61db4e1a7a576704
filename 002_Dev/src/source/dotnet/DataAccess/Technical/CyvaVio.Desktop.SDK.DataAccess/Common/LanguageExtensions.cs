/*
 * Null-handling helpers used as extension methods; each one runs a supplied function or a
 * fallback, and throws ArgumentNullException only when the function it actually needs is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    internal static class LanguageExtensions
    {
        /// <summary>
        /// A null source returns null without checking func; otherwise func must be non-null and
        /// its result is returned.
        /// </summary>
        public static TDestination NullProof<TDestination, TSource>(this TSource source, Func<TSource, TDestination> func)
            where TDestination : class
            where TSource : class
        {
            return ReferenceEquals(source, null) ? null : (func == null ? ThrowException<TDestination, ArgumentNullException>(new ArgumentNullException("func")) : func(source));
        }

        /// <summary>
        ///     Throws an exception instead of returning null.
        /// </summary>
        private static TObject ThrowException<TObject, TException>(TException exception)
            where TException : Exception
        {
            // The generic return type lets this call stand as a value inside the ?: expressions,
            // where a plain throw statement cannot appear.
            throw exception;
        }

        public static IEnumerable<T> NullOrEmpty<T>(this IEnumerable<T> source, Func<IEnumerable<T>, IEnumerable<T>> func1, Func<IEnumerable<T>> func2)
        {
            // A null or empty source calls func2 with no arguments; otherwise func1 gets the
            // source. Any() starts enumerating, so func1 enumerates a lazy source a second time.
            return source == null || !source.Any() ? (func2 == null ? ThrowException<IEnumerable<T>, ArgumentNullException>(new ArgumentNullException("func2")) : func2()) : (func1 == null ? ThrowException<IEnumerable<T>, ArgumentNullException>(new ArgumentNullException("func1")) : func1(source));
        }

        /// <summary>
        /// As an extension method this can be called on a null reference, which is exactly the case
        /// that throws.
        /// </summary>
        public static void CheckArgumentNotNull(this Object o, String paramName, String message = null)
        {
            if (o == null)
            {
                throw new ArgumentNullException(paramName, message);
            }
        }
    }
}
