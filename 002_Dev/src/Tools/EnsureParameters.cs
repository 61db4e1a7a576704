namespace CyvaVio.Desktop.SDK.Tools
{
    using System;
    using System.Linq;

    /// <summary>Test of constraints for methods parameters.</summary>
    internal static class EnsureParameters
    {
        /// <summary>
        /// Ensures that the method or constructor presents the right number of non-<c>null</c> value parameters.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// A construtor or a method parameter should have a value.
        /// </exception>
        public static void HaveValues<T>(int count, params T?[] nullables) where T : struct
        {
            if (nullables.Count(i => i.HasValue) != count)
            {
                throw new ArgumentException(string.Format("{0} parameters should not be null", count));
            }
        }

        /// <summary>
        /// Ensures that the parameters of an expression have the same states.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// All the parameters should be <c>null</c> or all should have a value.
        /// </exception>
        public static void SamePresenceOfValues<T>(params T?[] nullables) where T : struct
        {
            int numberOfDefinedValues = nullables.Count(i => i.HasValue);
            if (numberOfDefinedValues != 0 && numberOfDefinedValues != nullables.Count())
            {
                throw new ArgumentException(string.Format("Parameters should have same behaviors"));
            }
        }
    }
}
