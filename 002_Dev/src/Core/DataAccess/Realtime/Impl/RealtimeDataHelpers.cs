/*
 * Translates between the raw IPC value codes carried in realtime records and the enum types used
 * by this layer. Named constants give readable aliases for the raw field type codes. Three
 * switch-based methods map a numeric item status to an InstrumentState and convert field types in
 * both directions. The methods share no state and need no call order, and each throws
 * ArgumentOutOfRangeException for any value it does not list.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using CyvaVio.Eikon.Ipc;
using RawFieldType = CyvaVio.Eikon.Ipc.FieldType;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    /// <summary>
    /// Holds only constants and static methods with no fields, so every result depends on the
    /// arguments alone.
    /// </summary>
    internal static class RealtimeDataHelpers
    {
        #region Raw field types of the values (RawRealtimeRecord.Type)

        /// <summary>The field was not found.</summary>
        internal const RawFieldType NotFoundFieldType = RawFieldType.None;

        /// <summary>An integer, in ValueInt.</summary>
        internal const RawFieldType IntValueFieldType = RawFieldType.Pixl_ValInt;

        /// <summary>A text, in ValueAlpha.</summary>
        internal const RawFieldType AlphaValueFieldType = RawFieldType.Pixl_ValAlpha;

        /// <summary>A price, as decimal text in ValueAlpha.</summary>
        internal const RawFieldType DecimalValueFieldType = RawFieldType.Pixl_ValPrice;

        /// <summary>A fraction, in ValueFraction*.</summary>
        internal const RawFieldType FractionValueFieldType = RawFieldType.Pixl_ValFraction;

        /// <summary>A date, in ValueDate; ValueInt holds the invalid parts (<see cref="RealtimeDateField" />).</summary>
        internal const RawFieldType DateValueFieldType = RawFieldType.Pixl_ValDate;

        /// <summary>A time, in ValueDate; ValueInt holds the invalid parts (<see cref="RealtimeTimeField" />).</summary>
        internal const RawFieldType TimeValueFieldType = RawFieldType.Pixl_ValTime;

        /// <summary>A 64-bit integer, in ValueInt64.</summary>
        internal const RawFieldType Int64ValueFieldType = RawFieldType.Pixl_ValInt64;

        /// <summary>A partial (erroneous) value.</summary>
        internal const RawFieldType ErrorValueFieldType = RawFieldType.Pixl_ValPartial;

        /// <summary>An enumerated value: its number in ValueInt, its text in ValueAlpha.</summary>
        internal const RawFieldType EnumIntValueFieldType = RawFieldType.Pixl_ValEnum;

        /// <summary>An empty value.</summary>
        internal const RawFieldType EmptyFieldType = RawFieldType.Pixl_ValNull;

        #endregion

        /// <summary>
        /// The status arrives as a plain int, so each case casts its ItemStatus member to int to
        /// compare. Eight statuses are listed, and each maps to the InstrumentState member of the
        /// same name; for example, passing (int)ItemStatus.Stale returns InstrumentState.Stale.
        /// </summary>
        internal static InstrumentState ConvertItemStatusToInstrumentState(int itemStatus)
        {
            switch (itemStatus)
            {
                case (int)ItemStatus.Pending:
                    return InstrumentState.Pending;
                case (int)ItemStatus.Ok:
                    return InstrumentState.Ok;
                case (int)ItemStatus.Stale:
                    return InstrumentState.Stale;
                case (int)ItemStatus.Closed:
                    return InstrumentState.Closed;
                case (int)ItemStatus.Info:
                    return InstrumentState.Info;
                case (int)ItemStatus.Delayed:
                    return InstrumentState.Delayed;
                case (int)ItemStatus.NoPermission:
                    return InstrumentState.NoPermission;
                case (int)ItemStatus.OpenedSubscriptionsLimitExceeded:
                    return InstrumentState.OpenedSubscriptionsLimitExceeded;
                default:
                    // Any other number throws rather than falling back to a default state,
                    // including an ItemStatus member that this switch does not list.
                    throw new ArgumentOutOfRangeException("itemStatus");
            }
        }

        /// <summary>
        /// Extension method on the raw enum. Ten raw codes map one-to-one onto FieldType members
        /// named without the Pixl_Val prefix; for example, Pixl_ValPrice becomes Price, and None
        /// stays None.
        /// </summary>
        internal static FieldType FieldTypeConversion(this RawFieldType fieldType)
        {
            switch (fieldType)
            {
                case RawFieldType.None:
                    return FieldType.None;
                case RawFieldType.Pixl_ValInt:
                    return FieldType.Int;
                case RawFieldType.Pixl_ValAlpha:
                    return FieldType.Alpha;
                case RawFieldType.Pixl_ValPrice:
                    return FieldType.Price;
                case RawFieldType.Pixl_ValFraction:
                    return FieldType.Fraction;
                case RawFieldType.Pixl_ValDate:
                    return FieldType.Date;
                case RawFieldType.Pixl_ValTime:
                    return FieldType.Time;
                case RawFieldType.Pixl_ValInt64:
                    return FieldType.Int64;
                case RawFieldType.Pixl_ValEnum:
                    return FieldType.Enum;
                case RawFieldType.Pixl_ValNull:
                    return FieldType.Null;
                // Pixl_ValPartial, aliased above as ErrorValueFieldType, has no case here, so a
                // partial value reaches this default and throws like any unknown code.
                default:
                    throw new ArgumentOutOfRangeException("fieldType");

            }
        }
        /// <summary>
        /// Inverse of FieldTypeConversion over the same ten pairs, so converting a listed raw code
        /// and then converting back returns the original code. Unlike FieldTypeConversion, this is
        /// not an extension method and is called as RealtimeDataHelpers.ToRawFieldType(value).
        /// </summary>
        internal static RawFieldType ToRawFieldType(FieldType fieldType)
    {
        switch (fieldType)
        {
            case FieldType.None:
                return RawFieldType.None;
            case FieldType.Int:
                return RawFieldType.Pixl_ValInt;
            case FieldType.Alpha:
                return RawFieldType.Pixl_ValAlpha;
            case FieldType.Price:
                return RawFieldType.Pixl_ValPrice;
            case FieldType.Fraction:
                return RawFieldType.Pixl_ValFraction;
                case FieldType.Date:
                return RawFieldType.Pixl_ValDate;
            case FieldType.Time:
                return RawFieldType.Pixl_ValTime;
            case FieldType.Int64:
                return RawFieldType.Pixl_ValInt64;
            case FieldType.Enum:
                return RawFieldType.Pixl_ValEnum;
            case FieldType.Null:
                return RawFieldType.Pixl_ValNull;
            // None of the listed cases returns Pixl_ValPartial, so this mapping never yields the
            // raw error type, and any FieldType value outside the ten listed throws.
            default:
                throw new ArgumentOutOfRangeException("fieldType");
        }
    }
    }
}
