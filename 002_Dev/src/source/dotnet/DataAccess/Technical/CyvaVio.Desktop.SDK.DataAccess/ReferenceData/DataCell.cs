using System;
using System.Globalization;
using System.Linq;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    ///     Represents a single table value.
    /// </summary>
    internal class DataCell
    {
        private readonly string rawValue;
        private readonly DataType dataType;

        public DataCell(string rawValue, DataType dataType)
        {
            this.rawValue = rawValue;
            this.dataType = dataType;
        }

        /// <summary>
        ///     Simple string representation of <see cref="DataCell" /> instance.
        /// </summary>
        /// <returns>String representation of <see cref="DataCell" />.</returns>
        public override string ToString()
        {
            return this.rawValue ?? String.Empty;
        }

        /// <summary>
        ///     Gets the data type of the cell.
        /// </summary>
        public DataType DataType
        {
            get
            {
                return this.dataType;
            }
        }

        /// <summary>
        ///     Gets the raw value of the cell.
        /// </summary>
        public String RawValue
        {
            get
            {
                return this.rawValue;
            }
        }

        /// <summary>
        ///     Conversion to double.
        /// </summary>
        /// <returns>Double value.</returns>
        public Double ToDouble()
        {
            if (this.DataType == DataType.IntType || this.DataType == DataType.DoubleType)
            {
                var d = 0.0;
                if (Double.TryParse(this.rawValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
            }

            throw new InvalidCastException("Not a double");
        }

        /// <summary>
        ///     Converts the value to Decimal.
        /// </summary>
        /// <returns>Decimal value.</returns>
        public Decimal ToDecimal()
        {
            if (this.DataType == DataType.IntType || this.DataType == DataType.DoubleType)
            {
                decimal d;
                if (Decimal.TryParse(this.rawValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
            }

            throw new InvalidCastException("Not a decimal");
        }

        /// <summary>
        ///     Converts the value to DateTime.
        /// </summary>
        /// <returns>DateTime value.</returns>
        public DateTime ToDateTime()
        {
            if (this.DataType == DataType.DateTimeType || this.DataType == DataType.DateType)
            {
                DateTime d;
                if (DateTime.TryParse(this.rawValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                {
                    return d;
                }
            }

            throw new InvalidCastException("Not a DateTime");
        }

        /// <summary>
        ///     Converts the value to TimeSpan.
        /// </summary>
        /// <returns>TimeSpan value.</returns>
        public TimeSpan ToTime()
        {
            if (this.DataType == DataType.TimeSpanType)
            {
                TimeSpan d;
                if (TimeSpan.TryParse(this.rawValue, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
            }
            throw new InvalidCastException("Not a Time");
        }

        /// <summary>
        ///     Converts value to Char.
        /// </summary>
        /// <returns>Char value.</returns>
        public Char ToChar()
        {
            if (this.DataType == DataType.CharType && this.rawValue != null && this.rawValue.Any())
            {
                return this.rawValue.First();
            }

            throw new InvalidCastException("Not a Char");
        }

        /// <summary>
        ///     Converts the value to Integer.
        /// </summary>
        /// <returns>Integer value.</returns>
        public Int32 ToInt()
        {
            if (this.DataType == DataType.IntType)
            {
                int d;
                if (Int32.TryParse(this.rawValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
            }

            throw new InvalidCastException("Not an integer");
        }

        /// <summary>
        ///     Converts the value to Bool.
        /// </summary>
        /// <returns>Bool value.</returns>
        public Boolean ToBool()
        {
            if (this.DataType == DataType.BoolType)
            {
                bool d;
                if (Boolean.TryParse(this.rawValue, out d))
                {
                    return d;
                }
            }

            throw new InvalidCastException("Not a bool");
        }

        /// <summary>
        ///     Conversion of <see cref="DataCell" /> to nullable double.
        /// </summary>
        /// <returns>Double? value.</returns>
        public Double? ToNullableDouble()
        {
            if (this.DataType == DataType.IntType || this.DataType == DataType.DoubleType)
            {
                var d = 0.0;
                if (Double.TryParse(this.rawValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        ///     Conversion of <see cref="DataCell" /> to nullable decimal.
        /// </summary>        
        public Decimal? ToNullableDecimal()
        {
            if (this.DataType == DataType.IntType || this.DataType == DataType.DoubleType)
            {
                decimal d;
                if (Decimal.TryParse(this.rawValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        ///     Conversion of <see cref="DataCell" /> to nullable DateTime.
        /// </summary>        
        public DateTime? ToNullableDateTime()
        {
            if (this.DataType == DataType.DateTimeType || this.DataType == DataType.DateType)
            {
                DateTime d;
                if (DateTime.TryParse(this.rawValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                {
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        ///     Conversion of <see cref="DataCell" /> to nullable TimeSpan.        
        /// </summary>        
        public TimeSpan? ToNullableTime()
        {
            if (this.DataType == DataType.TimeSpanType)
            {
                TimeSpan d;
                if (TimeSpan.TryParse(this.rawValue, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
            }

            return null;
        }


        public Char? ToNullableChar()
        {
            if (this.DataType == DataType.CharType && this.rawValue != null && this.rawValue.Any())
            {
                return this.rawValue.First();
            }

            return null;
        }

        /// <summary>
        ///     Conversion of <see cref="DataCell" /> to nullable Int.
        /// </summary>
        /// <returns>Int? value.</returns>
        public Int32? ToNullableInt()
        {
            if (this.DataType == DataType.IntType)
            {
                int d;
                if (Int32.TryParse(this.rawValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        ///     Conversion of <see cref="DataCell" /> to nullable bool.
        /// </summary>
        /// <returns>bool? value.</returns>
        public Boolean? ToNullableBool()
        {
            if (this.DataType == DataType.BoolType)
            {
                bool d;
                if (Boolean.TryParse(this.rawValue, out d))
                {
                    return d;
                }
            }

            return null;
        }
    }
}
