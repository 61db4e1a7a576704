using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Data update type enum.
    /// </summary>
    [Serializable]
    public enum UpdateType
    {
        /// <summary>
        ///     Unknown type.
        /// </summary>
        None,

        /// <summary>
        ///     Data was added meaning a new subscription was created.
        /// </summary>
        Added,

        /// <summary>
        ///     Data was removed. This may simply mean that the instrument exists, but does not have a value for this field.
        /// </summary>
        Removed,

        /// <summary>
        ///     Data was changed
        /// </summary>
        Changed
    }
}
