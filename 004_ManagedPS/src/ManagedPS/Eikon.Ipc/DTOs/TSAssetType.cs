/*
 * Flags enum of asset parts with one bit each, so values combine bitwise; for example, Holidays |
 * Data = 3.
 */
using System;
namespace CyvaVio.Eikon.Ipc
{
    [Flags()]
    public enum TSAssetType
    {
        None = 0x0,
        Holidays = 0x1,
        Data = 1 << 1,
        TradingSessions = 1 << 2,
        EconData = 1 << 3,
        Qualifier = 1 << 4,
        Conversion = 1 << 5,
    }
}
