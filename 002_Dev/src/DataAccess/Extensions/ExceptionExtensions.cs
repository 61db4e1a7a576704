using System;
using System.Linq;

namespace CyvaVio.Desktop.SDK
{
	/// <summary>
	/// Utility extension class to help discern information from managing
	/// AggregateException in Task.
	/// </summary>
	internal static class ExceptionExtensions
	{
		/// <summary>
		/// Checks if the AggregateException contains the provided type in its inner exceptions.
		/// </summary>
		/// <typeparam name="T">The type of exception it's looking for.</typeparam>
		/// <param name="source">The source AggregateException</param>
		/// <returns>True if the AggregateException has the provided type.</returns>
		public static bool HasException<T>(this AggregateException source) where T : Exception
		{
			return
				source.InnerExceptions.OfType<T>().Any();
		}

		/// <summary>
		/// Checks if the AggregateException contains the provided type in its inner exceptions.
		/// </summary>
		/// <param name="source">The source AggregateException</param>
		/// <param name="innerExceptionType">The type of exception it's looking for.</param>
		/// <returns>True if the AggregateException has the provided type.</returns>
		public static bool HasException(this AggregateException source, Type innerExceptionType)
		{
			if (innerExceptionType == null) throw new ArgumentNullException("innerExceptionType");
			if (!typeof(Exception).IsAssignableFrom(innerExceptionType)) throw new ArgumentException("innerExceptionType must be of type Exception.", "innerExceptionType");

			return source.InnerExceptions.Any(t => t.GetType().Equals(innerExceptionType));
		}
	}
}
