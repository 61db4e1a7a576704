using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Feed state
    /// </summary>
    [Serializable]
    public enum FeedState
    {
        /// <summary>
        ///     Unknown feed state.
        /// </summary>
        Unknown,
        /// <summary>
        ///     Feed is up.
        /// </summary>
        Up,
        
        /// <summary>
        ///     Feed is down.
        /// </summary>
        Down
    }
}
