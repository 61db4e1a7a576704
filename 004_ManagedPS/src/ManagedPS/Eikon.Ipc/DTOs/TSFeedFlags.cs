/*
 * Feed flags with one bit each and no zero member, so Default is 1 and Historic is 4.
 */
using System;
namespace CyvaVio.Eikon.Ipc
{
    [Flags()]
    public enum TSFeedFlags
    {
        Default = 0x1,
        Realtime = 1 << 1,
        Historic = 1 << 2,
        User = 1 << 3,
    }
}
