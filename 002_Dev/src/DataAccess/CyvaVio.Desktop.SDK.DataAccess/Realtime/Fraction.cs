using System;
using System.Globalization;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    /// Immutable object that represents a fraction a/b
    /// </summary>
    public struct Fraction
    {
        /// <summary>
        /// Provides the denominator of the fraction
        /// For exmaple with 1 14/16:
        /// 1 is the integer part
        /// while 14 is the numerator
        /// and 16 is the denominator.
        /// Alternatively, 14/16 = 7/8. 7 is the <b>minimumNumerator</b> and the 8 is the <b>minimumDenominator</b>.
        /// </summary>
        private readonly int denominator;
        private readonly int numerator;
        private readonly int wholePart;
        /// <summary>
        /// The minimum denominator cannot be decomposed any further.
        /// For example 14/16 will yield 7/8.
        /// Alternatively, 1 14/16 the <b>minimumDenominator</b> will be 8.
        /// </summary>
        private readonly int minDenominator;
        /// <summary>
        /// The minimum numerator cannot be decomposed any futher.
        /// Example: the minimum numerator of 6/48 is 1 (1/8)
        /// </summary>
        private readonly int minNumerator;

        /// <summary>
        /// Creates a new <seealso cref="Fraction">Fraction</seealso> from the with the components a whole part ((w, a, b),
        /// the numerator (a), and denominator (b).
        /// </summary>
        /// <param name="wholePart">Whole part w of w (a/b).</param>
        /// <param name="numerator">Numerator a of a/b.</param>
        /// <param name="denominator">Denominator b of a/b.</param>
        internal Fraction(int wholePart, int numerator, int denominator)
            : this()
        {
            this.wholePart = wholePart;
            this.numerator = numerator;
            this.denominator = denominator;
            var greaterCommonDiv = GreaterCommonDivider(numerator, denominator);

            if (greaterCommonDiv != 0)
            {
                minNumerator = numerator / greaterCommonDiv;
                minDenominator = denominator / greaterCommonDiv;
            }
            else
            {
                minNumerator = numerator;
                minDenominator = denominator;
            }
        }

        /// <summary>
        /// Denominator of this faction
        /// </summary>
        public int Denominator
        {
            get { return denominator; }
        }

        /// <summary>
        /// Numerator of this fraction
        /// </summary>
        public int Numerator
        {
            get { return numerator; }
        }

        /// <summary>
        /// Integerpart of this fraction
        /// </summary>
        public int WholePart
        {
            get { return wholePart; }
        }

        /// <summary>
        /// Implements the operator for inequality
        /// </summary>
        /// <param name="left">Left fraction</param>
        /// <param name="right">Right fraction</param>
        /// <returns>true if not equal</returns>
        public static bool operator !=(Fraction left, Fraction right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Implements the operator for equality
        /// </summary>
        /// <param name="left">Left fraction</param>
        /// <param name="right">Right fraction</param>
        /// <returns>true if equal</returns>
        public static bool operator ==(Fraction left, Fraction right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Implements equals
        /// </summary>
        /// <param name="other">Other fraction</param>
        /// <returns>true if equal</returns>
        public bool Equals(Fraction other)
        {
            return minNumerator == other.minNumerator && minDenominator == other.minDenominator && wholePart == other.wholePart;
        }

        /// <summary>
        /// Implements equals
        /// </summary>
        /// <param name="obj">Other fraction</param>
        /// <returns>true if equal</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is Fraction && Equals((Fraction)obj);
        }

        /// <summary>
        /// Returns a hashcode for the object
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = minDenominator;
                hashCode = (hashCode * 397) ^ minNumerator;
                hashCode = (hashCode * 397) ^ wholePart;
                return hashCode;
            }
        }

        /// <summary>
        /// Converts this instance to a decimal
        /// if the denominator is 0, then the result is just the int
        /// if the int is negative the result is negative
        /// otherwise the result is the sum of int and (numerator / denominator)
        /// </summary>
        /// <returns>converted decimal</returns>
        public decimal ToDecimal()
        {
            if (denominator == 0)
            {
                return wholePart;
            }
            if (wholePart < 0)
            {
                return -(Math.Abs(wholePart) + ((decimal)numerator / denominator));
            }
            return wholePart + ((decimal)numerator / denominator);
        }

        /// <summary>
        /// Converts this instance to a double
        /// if the denominator is 0, then the result is just the int
        /// if the int is negative the result is negative
        /// otherwise the result is the sum of int and (numerator / denominator)
        /// </summary>
        /// <returns>converted double</returns>
        public double ToDouble()
        {
            if (denominator == 0)
            {
                return wholePart;
            }
            if (wholePart < 0)
            {
                return -(Math.Abs(wholePart) + ((double)numerator / denominator));
            }
            return wholePart + ((double)numerator / denominator);
        }

        /// <summary>
        /// Converts this instance to a string using the given format provider
        /// </summary>
        /// <param name="provider">format provider</param>
        /// <returns>converted double</returns>
        public string ToString(IFormatProvider provider)
        {
            return ToDouble().ToString(provider);
        }

        /// <summary>
        /// Converts this instance to a string using the current culture
        /// </summary>
        /// <returns>converted double</returns>
        public override string ToString()
        {
            return ToString(CultureInfo.CurrentCulture);
        }

        private static int GreaterCommonDivider(int a, int b)
        {
            int remainder;

            while (b > 0)
            {
                remainder = a % b;
                a = b;
                b = remainder;
            }
            return a;
        }
    }
}
