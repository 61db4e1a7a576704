using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
    /// <summary>
    ///     The invalid parts of a time field: bits of <c>RawRealtimeRecord.ValueInt</c>; 0 means every part is valid.
    /// </summary>
    [Flags]
    internal enum RealtimeTimeField
    {
        TF_HH_INVALID = 1,
        TF_MM_INVALID = 2,
        TF_SS_INVALID = 4,
        TF_MS_INVALID = 8
    }

    /// <summary>
    ///     The invalid parts of a date field: bits of <c>RawRealtimeRecord.ValueInt</c>; 0 means every part is valid.
    /// </summary>
    [Flags]
    internal enum RealtimeDateField
    {
        DF_DD_INVALID = 1,
        DF_MM_INVALID = 2,
        DF_YYYY_INVALID = 4
    }
}
