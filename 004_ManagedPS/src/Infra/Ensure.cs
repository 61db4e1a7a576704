using System;
using System.Collections;

namespace CyvaVio.Udap.Ipc.Managed.Common
{
    /// <summary>
    /// Argument and state checks shared by the IPC layer and the SDK.
    /// </summary>
    public static class Ensure
    {
        #region Public Methods

        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> when <paramref name="value"/> is null.
        /// </summary>
        public static void ArgumentNotNull(object value, string name, string message = null)
        {
            if (value == null)
                throw message == null ? new ArgumentNullException(name) : new ArgumentNullException(name, message);
        }

        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> when <paramref name="value"/> is null, and
        /// <see cref="ArgumentException"/> when it is an empty string or an empty collection.
        /// </summary>
        public static void ArgumentNotNullOrEmpty(object value, string name)
        {
            ArgumentNotNull(value, name);
            var enumerable = value as IEnumerable;
            if (enumerable != null && !enumerable.GetEnumerator().MoveNext())
                throw new ArgumentException("Value cannot be empty.", name);
        }

        /// <summary>
        /// Throws a <typeparamref name="TException"/> built from <paramref name="exceptionArguments"/> when
        /// <paramref name="condition"/> does not hold.
        /// </summary>
        public static void Is<TException>(bool condition, params object[] exceptionArguments) where TException : Exception
        {
            if (!condition)
                throw (TException)Activator.CreateInstance(typeof(TException), exceptionArguments);
        }

        /// <summary>
        /// Throws <see cref="ObjectDisposedException"/> when <paramref name="disposed"/> is set.
        /// </summary>
        public static void ObjectNotDisposed(object value, bool disposed)
        {
            if (disposed)
                throw new ObjectDisposedException(value == null ? null : value.GetType().FullName);
        }

        #endregion
    }
}
