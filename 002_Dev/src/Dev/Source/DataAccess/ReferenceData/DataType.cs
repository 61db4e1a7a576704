/*
 * Enumerates nine value kinds: string, numeric, date and time, char, bool and null.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    internal enum DataType
    {
        StringType,
        DoubleType,
        DateTimeType,
        TimeSpanType,
        DateType,
        CharType,
        IntType,
        NullType,
        BoolType
    }
}
