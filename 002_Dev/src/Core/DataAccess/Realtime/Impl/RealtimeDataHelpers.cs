using System;
using System.Diagnostics.CodeAnalysis;

using CyvaVio.Eikon.Ipc;
using RawFieldType = CyvaVio.Eikon.Ipc.FieldType;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    internal class RealtimeDataHelpers
    {
        internal static InstrumentState ConvertItemStatusToInstrumentState(int itemStatus)
        {
            switch (itemStatus)
            {
                case 0:
                    return InstrumentState.Pending;
                case 1:
                    return InstrumentState.Ok;
                case 2:
                    return InstrumentState.Stale;
                case 3:
                    return InstrumentState.Closed;
                case 4:
                    return InstrumentState.Info;
                case 5:
                    return InstrumentState.Delayed;
                case 6:
                    return InstrumentState.NoPermission;
                case 7:
                    return InstrumentState.OpenedSubscriptionsLimitExceeded;
                default:
                    throw new ArgumentOutOfRangeException("itemStatus");
            }
        }

        internal static FieldType FieldTypeConversion(RawFieldType fieldType)
        {
            switch (fieldType)
            {
                case RawFieldType.None:
                    return FieldType.None;
                case RawFieldType.Int:
                    return FieldType.Int;
                case RawFieldType.Alpha:
                    return FieldType.Alpha;
                case RawFieldType.Price:
                    return FieldType.Price;
                case RawFieldType.Fraction:
                    return FieldType.Fraction;
                case RawFieldType.Date:
                    return FieldType.Date;
                case RawFieldType.Time:
                    return FieldType.Time;
                case RawFieldType.Int64:
                    return FieldType.Int64;
                case RawFieldType.Enum:
                    return FieldType.Enum;
                case RawFieldType.Null:
                    return FieldType.Null;
                default:
                    throw new ArgumentOutOfRangeException("fieldType");

            }
        }
        internal static RawFieldType ToRawFieldType(FieldType fieldType)
    {
        switch (fieldType)
        {
            case FieldType.None:
                return RawFieldType.None;
            case FieldType.Int:
                return RawFieldType.Int;
            case FieldType.Alpha:
                return RawFieldType.Alpha;
            case FieldType.Price:
                return RawFieldType.Price;
            case FieldType.Fraction:
                return RawFieldType.Fraction;
                case FieldType.Date:
                return RawFieldType.Date;
            case FieldType.Time:
                return RawFieldType.Time;
            case FieldType.Int64:
                return RawFieldType.Int64;
            case FieldType.Enum:
                return RawFieldType.Enum;
            case FieldType.Null:
                return RawFieldType.Null;
            default:
                throw new ArgumentOutOfRangeException("fieldType");
        }
    }
    }
}
