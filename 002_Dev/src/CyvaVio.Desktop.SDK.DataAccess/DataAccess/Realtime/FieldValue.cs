using System;
using System.Globalization;
using System.Linq;

using CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    /// An object that represents field value, encapsulating a type and a value.
    /// </summary>
    /// <strong>Desktop Requirements: </strong> This description is provided for <u>Desktop Compliance</u> :<br>
    /// Version: 1.2<br>
    /// Client: Desktop Version 11.0<br>
    /// Notes: No special requirements
    /// @since 1.2.0.0 
    public class FieldValue
    {
        /// <summary>
        /// Every member dispatches on this record's Type and reads only the value field that
        /// belongs to that type. The record is never replaced after construction, so a FieldValue
        /// always reports the same type.
        /// </summary>
        private readonly RawRealtimeRecord rawRealtimeRecord;

        /// <summary>Constructor.</summary>
        public FieldValue() 
            : this(new RawRealtimeRecord())
        {            
        }

        /// <summary>Constructor.</summary>
        /// <param name="fieldId">Real-time field ID</param>
        /// <param name="fieldName">Real-time field name</param>
        /// <param name="item">Instrument code ( RIC )</param>
        /// <param name="type">Type used to store a value as SDKRealtimeDataHelpers.FieldType</param>
        /// <param name="valueAlpha">Real-time String value from Desktop</param>
        /// <param name="valueDate">Real-time Date value from Desktop</param>
        /// <param name="valueFractionDenominator">Real-time Denominator value from Desktop</param>
        /// <param name="valueFractionNumerator">Real-time Numerator value from Desktop</param>
        /// <param name="valueFractionWholePart">Real-time Whole Part value from Desktop</param>
        /// <param name="valueInt">Real-time Integer value from Desktop</param>
        /// <param name="valueInt64">Real-time 64-bit integer value</param>        
        public FieldValue(int fieldId, string fieldName, string item, FieldType type, string valueAlpha, DateTime valueDate, int valueFractionDenominator, int valueFractionNumerator, int valueFractionWholePart, int valueInt, long valueInt64) 
            : this(
            new RawRealtimeRecord
                {
                    FieldId = fieldId,
                    FieldName = fieldName,
                    Item = item,
                    Type = RealtimeDataHelpers.ToRawFieldType(type),
                    ValueAlpha = valueAlpha,
                    ValueDate = valueDate,
                    ValueFractionDenominator = valueFractionDenominator,
                    ValueFractionNumerator = valueFractionNumerator,
                    ValueFractionWholePart = valueFractionWholePart,
                    ValueInt = valueInt,
                    ValueInt64 = valueInt64
                })
        {            
        }

        /// <summary>Constructor.</summary>
        /// <param name="rawRealtimeRecord">Internal field value. Don't use.</param>
        internal FieldValue(RawRealtimeRecord rawRealtimeRecord)
        {
            // No null check is made on the record. GetHashCode returns 0 for a null record, but
            // the properties and conversion methods dereference it directly.
            this.rawRealtimeRecord = rawRealtimeRecord;
        }

        #region Properties

        /// <summary>Is a real-time field's value empty</summary>
        /// <strong>Desktop Requirements: </strong> This description is provided for <u>Desktop Compliance</u> :<br>
        /// Version: 1.2<br>
        /// Client: Desktop Version 11.0<br>
        /// Notes: No special requirements
        /// <value><c>True:</c> if empty; otherwise <c>False</c>.</value>
        /// @since 1.2.0.0
        public bool IsEmpty
        {
            get
            {
                // Only EmptyFieldType counts as empty here. NotFound and Error types also give a
                // null RawValue, yet IsEmpty stays false for them.
                return this.rawRealtimeRecord.Type == RealtimeDataHelpers.EmptyFieldType;
            }
        }

        /// <summary>Gets a raw value of a real-time field.</summary>
        /// <strong>Desktop Requirements: </strong> This description is provided for <u>Desktop Compliance</u> :<br>
        /// Version: 1.2<br>
        /// Client: Desktop Version 11.0<br>
        /// Notes: No special requirements
        /// <value>Object value.</value>
        /// @since 1.2.0.0
        public object RawValue
        {
            get
            {
                switch (this.rawRealtimeRecord.Type)
                {
                    case RealtimeDataHelpers.NotFoundFieldType:
                        return null;
                    case RealtimeDataHelpers.IntValueFieldType:
                        return this.rawRealtimeRecord.ValueInt;
                    case RealtimeDataHelpers.AlphaValueFieldType:
                        return this.rawRealtimeRecord.ValueAlpha;
                    case RealtimeDataHelpers.DecimalValueFieldType:
                        return double.Parse(this.rawRealtimeRecord.ValueAlpha, NumberStyles.Any, CultureInfo.InvariantCulture);
                    case RealtimeDataHelpers.FractionValueFieldType:
                        return new Fraction(this.rawRealtimeRecord.ValueFractionWholePart, this.rawRealtimeRecord.ValueFractionNumerator, this.rawRealtimeRecord.ValueFractionDenominator);
                    case RealtimeDataHelpers.DateValueFieldType:
                        return this.rawRealtimeRecord.ValueDate;
                    case RealtimeDataHelpers.TimeValueFieldType:
                        // The date part of ValueDate is dropped and the day count is always 0. A
                        // ValueDate at 13:05:07.250 gives a TimeSpan of 13:05:07.250. The hour,
                        // minute, second and millisecond validity flags are not consulted here, so
                        // parts flagged invalid still contribute their stored values.
                        return new TimeSpan(0, this.rawRealtimeRecord.ValueDate.Hour, this.rawRealtimeRecord.ValueDate.Minute, this.rawRealtimeRecord.ValueDate.Second, this.rawRealtimeRecord.ValueDate.Millisecond);
                    case RealtimeDataHelpers.Int64ValueFieldType:
                        return this.rawRealtimeRecord.ValueInt64;
                    case RealtimeDataHelpers.ErrorValueFieldType:
                        return null;
                    case RealtimeDataHelpers.EnumIntValueFieldType:
                        // The enum type returns the boxed numeric ValueInt here, not the
                        // ValueAlpha text that ToString returns.
                        return this.rawRealtimeRecord.ValueInt;
                    case RealtimeDataHelpers.EmptyFieldType:
                    // EmptyFieldType shares the default branch, so any unrecognised type code also
                    // yields null rather than throwing.
                    default:
                        return null;
                }
            }
        }

        #endregion

        #region Operators

        /// <summary>Not equals operator.</summary>
        /// <param name="left">The left field value.</param>
        /// <param name="right">The right field value.</param>
        /// <returns>The result of != operator.</returns>
        public static bool operator !=(FieldValue left, FieldValue right)
        {
            // object.Equals treats two null operands as equal and one null operand as unequal, and
            // only then calls the virtual Equals. This keeps the operators free of null checks.
            return !object.Equals(left, right);
        }

        /// <summary>Equals operator.</summary>
        /// <param name="left">The left field value.</param>
        /// <param name="right">The right field value.</param>
        /// <returns>The result of == operator.</returns>
        public static bool operator ==(FieldValue left, FieldValue right)
        {
            return object.Equals(left, right);
        }

        #endregion

        #region Public methods

        /// <summary>Equals.</summary>
        /// <param name="obj">The field value.</param>
        /// <returns><c>True</c> if a field value is equals to current value; otherwise, <c>False</c>.</returns>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(null, obj))
            {
                return false;
            }
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            // The runtime types must match exactly. An instance of a derived class therefore never
            // equals a base FieldValue, which keeps a.Equals(b) and b.Equals(a) in agreement.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            // Control reaches this line only for a non-null object of exactly this type, so the
            // cast cannot fail.
            return Equals((FieldValue)obj);
        }

        /// <summary>Gets a hash code for the field value.</summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The hash is taken from the record that Equals compares, so values that compare equal
            // also hash equal. A null record hashes to 0.
            return this.rawRealtimeRecord == null ? 0 : this.rawRealtimeRecord.GetHashCode();
        }

        /// <summary>Converts a field value to DateTime.</summary>
        /// <returns>The current field value as DateTime type.</returns>
        public DateTime ToDateTime()
        {
            // The throwing conversions raise InvalidCastException whenever Type does not match.
            // Each ToNullable counterpart returns null in the same situation instead of throwing.
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.DateValueFieldType)
            {
                return this.rawRealtimeRecord.ValueDate;
            }
            else
            {
                throw new InvalidCastException("Not a date");
            }
        }

        /// <summary>Converts a field value to .NET decimal value.</summary>
        /// <returns>The current field value as .NET decimal type.</returns>
        public decimal ToDecimal()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.DecimalValueFieldType)
            {
                decimal value;
                // The decimal is parsed from the text rather than converted from a double, so a
                // value such as "0.1" stays exact. Text that does not parse, including a number
                // beyond the decimal range, ends in InvalidCastException, the same exception as a
                // type mismatch.
                if (decimal.TryParse(this.rawRealtimeRecord.ValueAlpha, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    return value;
                }
                else
                {
                    throw new InvalidCastException("Not a decimal");
                }
            }
            else
            {
                throw new InvalidCastException("Not a decimal");
            }
        }

        /// <summary>Converts a field value to double.</summary>
        /// <returns>The current field value as .NET double type.</returns>
        public double ToDouble()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.DecimalValueFieldType)
            {
                double value = 0;
                if (double.TryParse(this.rawRealtimeRecord.ValueAlpha, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    return value;
                }
                else
                {
                    throw new InvalidCastException("Not a double");
                }
            }
            else
            {
                throw new InvalidCastException("Not a double");
            }
        }

        /// <summary>Converts a field value to Fraction.</summary>
        /// <returns>The current field value as Fraction structure.</returns>
        public Fraction ToFraction()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.FractionValueFieldType)
            {
                return new Fraction(this.rawRealtimeRecord.ValueFractionWholePart, this.rawRealtimeRecord.ValueFractionNumerator, this.rawRealtimeRecord.ValueFractionDenominator);
            }
            else
            {
                throw new InvalidCastException("Not a fraction");
            }
        }

        /// <summary>Converts a field value to .NET int value.</summary>
        /// <returns>The current field value as .NET int type.</returns>
        public int ToInt()
        {
            // Both plain int and enum-int types are accepted, and both return ValueInt. ToInt64
            // does not accept these types, so an int field is never widened to long.
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.IntValueFieldType || this.rawRealtimeRecord.Type == RealtimeDataHelpers.EnumIntValueFieldType)
            {
                return this.rawRealtimeRecord.ValueInt;
            }
            else
            {
                throw new InvalidCastException("Not an integer");
            }
        }

        /// <summary>Converts a field value to 64-bit integer value.</summary>
        /// <returns>The current field value as 64-bit integer type.</returns>
        public long ToInt64()
        {
            // Only the Int64 type is accepted. Int and enum-int fields throw here even though
            // their values would fit.
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.Int64ValueFieldType)
            {
                return this.rawRealtimeRecord.ValueInt64;
            }
            else
            {
                throw new InvalidCastException("Not a 64 bits integer");
            }
        }

        /// <summary>Converts a field value to nullable DateTime.</summary>
        /// <returns>The current field value as a nullable DateTime type.</returns>
        public DateTime? ToNullableDateTime()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.DateValueFieldType)
            {
                return this.rawRealtimeRecord.ValueDate;
            }
            else
            {
                return null;
            }
        }

        /// <summary>Converts a field value to nullable .NET decimal value.</summary>
        /// <returns>The current field value as a nullable .NET decimal types.</returns>
        public decimal? ToNullableDecimal()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.DecimalValueFieldType)
            {
                decimal value;
                // A parse failure returns null here, so a caller cannot tell unreadable text apart
                // from a field of another type.
                if (decimal.TryParse(this.rawRealtimeRecord.ValueAlpha, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    return value;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>Converts a field value to a nullable double value.</summary>
        /// <returns>The current field value as a nullable .NET double type.</returns>
        public double? ToNullableDouble()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.DecimalValueFieldType)
            {
                double value;
                if (double.TryParse(this.rawRealtimeRecord.ValueAlpha, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    return value;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>Converts a field value to a nullable value as Fraction structure.</summary>
        /// <returns>The current field value as nullable Fraction structure.</returns>
        public Fraction? ToNullableFraction()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.FractionValueFieldType)
            {
                return new Fraction(this.rawRealtimeRecord.ValueFractionWholePart, this.rawRealtimeRecord.ValueFractionNumerator, this.rawRealtimeRecord.ValueFractionDenominator);
            }
            else
            {
                return null;
            }
        }

        /// <summary>Converts a field value to a nullable .NET int value.</summary>
        /// <returns>The current field value as a nullable .NET integer value.</returns>
        public int? ToNullableInt()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.IntValueFieldType || this.rawRealtimeRecord.Type == RealtimeDataHelpers.EnumIntValueFieldType)
            {
                return this.rawRealtimeRecord.ValueInt;
            }
            else
            {
                return null;
            }
        }

        /// <summary>Converts a field value to a nullable 64-bit integer value.</summary>
        /// <returns>The current field value as a nullable 64-bit integer value.</returns>
        public long? ToNullableInt64()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.Int64ValueFieldType)
            {
                return this.rawRealtimeRecord.ValueInt64;
            }
            else
            {
                return null;
            }
        }

        /// <summary>Converts a field value to a nullable TimeSpan value.</summary>
        /// <returns>The current field value as a nullable TimeSpan value.</returns>
        public TimeSpan? ToNullableTimeSpan()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.TimeValueFieldType)
            {
                // This shares its conversion helper with ToTimeSpan, so the two always agree on a
                // time field.
                return ToTimeSpan(this.rawRealtimeRecord.ValueDate);
            }
            else
            {
                return null;
            }
        }

        /// <summary>Converts a field value to string value.</summary>
        /// <returns>The current field value as a string value.</returns>
        public override string ToString()
        {
            switch (this.rawRealtimeRecord.Type)
            {
                case RealtimeDataHelpers.NotFoundFieldType:
                    return null;
                case RealtimeDataHelpers.IntValueFieldType:
                    return this.rawRealtimeRecord.ValueInt.ToString(CultureInfo.InvariantCulture);
                case RealtimeDataHelpers.AlphaValueFieldType:
                    return this.rawRealtimeRecord.ValueAlpha;
                case RealtimeDataHelpers.DecimalValueFieldType:
                    return this.rawRealtimeRecord.ValueAlpha;
                case RealtimeDataHelpers.FractionValueFieldType:
                    var fraction = new Fraction(this.rawRealtimeRecord.ValueFractionWholePart, this.rawRealtimeRecord.ValueFractionNumerator, this.rawRealtimeRecord.ValueFractionDenominator);
                    return fraction.ToString();
                case RealtimeDataHelpers.DateValueFieldType:
                    // Date text is month/day/year with no zero padding, for example month 3 and
                    // day 7 give "3/7" and then "/" plus the year. Each part is dropped when its
                    // flag in ValueInt marks it invalid. The day and year segments carry their own
                    // leading "/", so an invalid month with day 7 yields "/7/" plus the year.
                    string strDate = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", HasValidMonth() ? rawRealtimeRecord.ValueDate.Month.ToString("0", CultureInfo.InvariantCulture) : string.Empty,
                        HasValidDay() ? "/" + rawRealtimeRecord.ValueDate.Day.ToString("0", CultureInfo.InvariantCulture) : string.Empty,
                        HasValidYear() ? "/" + rawRealtimeRecord.ValueDate.Year.ToString("0", CultureInfo.InvariantCulture) : string.Empty);

                    return strDate;

                case RealtimeDataHelpers.TimeValueFieldType:
                    // Time text is zero padded as HH:mm:ss.fff, for example hour 9, minute 5,
                    // second 7 and millisecond 42 give "09:05:07.042". Any part flagged invalid is
                    // dropped along with its separator, so an invalid hour yields ":05:07.042".
                    string strHHmmss = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}", HasValidHour() ? rawRealtimeRecord.ValueDate.Hour.ToString("00", CultureInfo.InvariantCulture) : string.Empty,
                        HasValidMinute() ? ":" + rawRealtimeRecord.ValueDate.Minute.ToString("00", CultureInfo.InvariantCulture) : string.Empty,
                        HasValidSecond() ? ":" + rawRealtimeRecord.ValueDate.Second.ToString("00", CultureInfo.InvariantCulture) : string.Empty,
                        HasValidMillisecond() ? "." + rawRealtimeRecord.ValueDate.Millisecond.ToString("000", CultureInfo.InvariantCulture) : string.Empty);

                    return strHHmmss;

                case RealtimeDataHelpers.Int64ValueFieldType:
                    return this.rawRealtimeRecord.ValueInt64.ToString(CultureInfo.InvariantCulture);
                case RealtimeDataHelpers.ErrorValueFieldType:
                    // Error and Empty fields render as an empty string, while a NotFound field
                    // renders as null.
                    return string.Empty;
                case RealtimeDataHelpers.EnumIntValueFieldType:
                    // An enum field renders as its text in ValueAlpha, while RawValue, ToInt and
                    // ToNullableInt return the numeric ValueInt. Code that changes one of these
                    // must keep in mind that the two forms differ.
                    return this.rawRealtimeRecord.ValueAlpha;
                case RealtimeDataHelpers.EmptyFieldType:
                    return string.Empty;
            }
            // Type codes not listed above fall through to an empty string, which matches the Empty
            // case.
            return string.Empty;
        }

        /// <summary>Converts a field value to a TimeSpan value.</summary>
        /// <returns>The current field value as a TimeSpan value.</returns>
        public TimeSpan ToTimeSpan()
        {
            if (this.rawRealtimeRecord.Type == RealtimeDataHelpers.TimeValueFieldType)
            {
                return ToTimeSpan(this.rawRealtimeRecord.ValueDate);
            }
            else
            {
                throw new InvalidCastException("Not a time");
            }
        }

        #endregion

        #region Private methods

        /// <summary>Checks equals of a field value.</summary>
        /// <param name="other">Other field value.</param>
        /// <returns><c>True</c> if a field value is equals to specified value; otherwise, <c>False</c>.</returns>
        protected bool Equals(FieldValue other)
        {
            // Equality is decided by the two wrapped records through object.Equals. Two FieldValue
            // objects that both wrap a null record count as equal.
            return !object.ReferenceEquals(null, other) && object.Equals(this.rawRealtimeRecord, other.rawRealtimeRecord);
        }

        /// <summary>Converts a date value to a time.</summary>
        /// <param name="ts">Date value.</param>
        /// <returns>TimeSpan value.</returns>
        private static TimeSpan ToTimeSpan(DateTime ts)
        {
            // The days argument is always 0, so the result lies between 00:00:00 and 23:59:59.999
            // whatever date ValueDate holds.
            return new TimeSpan(0, ts.Hour, ts.Minute, ts.Second, ts.Millisecond);
        }

        #endregion

        #region Public methods

        /// <summary>Checks if the hour value of a time field is valid.</summary>
        /// <strong>Desktop Requirements: </strong> This description is provided for <u>Desktop Compliance</u> :<br>
        /// Version: 1.2<br>
        /// Client: Desktop Version 11.0<br>
        /// Notes: No special requirements
        /// <returns>Return true if the hour value of the specified time field is valid.</returns>
        /// @since 1.2.0.0
        public bool HasValidHour()
        {
            // The validity checks read ValueInt as flag bits and do not look at Type. The result
            // only has meaning for a date or time field, because for an int field the same bits
            // belong to the number itself.
            return ((this.rawRealtimeRecord.ValueInt & (int)RealtimeTimeField.TF_HH_INVALID) == 0);
        }

        /// <summary>Checks if the minute value of a time field is valid.</summary>
        /// <strong>Desktop Requirements: </strong> This description is provided for <u>Desktop Compliance</u> :<br>
        /// Version: 1.2<br>
        /// Client: Desktop Version 11.0<br>
        /// Notes: No special requirements
        /// <returns>Return true if the minute value of the specified time field is valid.</returns>
        /// @since 1.2.0.0
        public bool HasValidMinute()
        {
            return ((this.rawRealtimeRecord.ValueInt & (int)RealtimeTimeField.TF_MM_INVALID) == 0);
        }

        /// <summary>Checks if the second value of a time field is valid.</summary>
        /// <strong>Desktop Requirements: </strong> This description is provided for <u>Desktop Compliance</u> :<br>
        /// Version: 1.2<br>
        /// Client: Desktop Version 11.0<br>
        /// Notes: No special requirements
        /// <returns>Return true if the second value of the specified time field is valid.</returns>
        /// @since 1.2.0.0
        public bool HasValidSecond()
        {
            return ((this.rawRealtimeRecord.ValueInt & (int)RealtimeTimeField.TF_SS_INVALID) == 0);
        }

        /// <summary>Checks if the millisecond value of a time field is valid.</summary>
        /// <strong>Desktop Requirements: </strong> This description is provided for <u>Desktop Compliance</u> :<br>
        /// Version: 1.2<br>
        /// Client: Desktop Version 11.0<br>
        /// Notes: No special requirements
        /// <returns>Return true if the millisecond value of the specified time field is valid.</returns>
        /// @since 1.2.0.0
        public bool HasValidMillisecond()
        {
            return ((this.rawRealtimeRecord.ValueInt & (int)RealtimeTimeField.TF_MS_INVALID) == 0);
        }

        /// <summary>Checks if the day value of a date field is valid.</summary>
        /// <strong>Desktop Requirements: </strong> This description is provided for <u>Desktop Compliance</u> :<br>
        /// Version: 1.2<br>
        /// Client: Desktop Version 11.0<br>
        /// Notes: No special requirements
        /// <returns>Return true if the day value of the specified date field is valid.</returns>
        /// @since 1.2.0.0
        public bool HasValidDay()
        {
            return ((this.rawRealtimeRecord.ValueInt & (int)RealtimeDateField.DF_DD_INVALID) == 0);
        }

        /// <summary>Checks if the month value of a date field is valid.</summary>
        /// <strong>Desktop Requirements: </strong> This description is provided for <u>Desktop Compliance</u> :<br>
        /// Version: 1.2<br>
        /// Client: Desktop Version 11.0<br>
        /// Notes: No special requirements
        /// <returns>Return true if the month value of the specified date field is valid.</returns>
        /// @since 1.2.0.0
        public bool HasValidMonth()
        {
            return ((this.rawRealtimeRecord.ValueInt & (int)RealtimeDateField.DF_MM_INVALID) == 0);
        }

        /// <summary>Checks if the year value of a date field is valid.</summary>
        /// <strong>Desktop Requirements: </strong> This description is provided for <u>Desktop Compliance</u> :<br>
        /// Version: 1.2<br>
        /// Client: Desktop Version 11.0<br>
        /// Notes: No special requirements
        /// <returns>Return true if the year value of the specified date field is valid.</returns>
        /// @since 1.2.0.0
        public bool HasValidYear()
        {
            return ((this.rawRealtimeRecord.ValueInt & (int)RealtimeDateField.DF_YYYY_INVALID) == 0);
        }

        #endregion
    }
}
