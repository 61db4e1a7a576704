using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Realtime data field type enum.
    /// </summary>
    [Serializable] public enum FieldType
    {
        #region Values

        /// <summary>
        /// Unspecified field type.
        /// </summary>
        None = 0,
        /// <summary>
        ///     An integer field
        /// </summary>
        Int,

        /// <summary>
        ///     An alphanumeric field.
        /// </summary>
        Alpha,

        /// <summary>
        ///     A price field
        /// </summary>
        Price,

        /// <summary>
        ///     A fractional field.
        /// </summary>
        Fraction,

        /// <summary>
        ///     A date field.
        /// </summary>
        Date,

        /// <summary>
        ///     A time field.
        /// </summary>
        Time,

        /// <summary>
        ///     An integer type 64 bits.
        /// </summary>
        Int64,

        /// <summary>
        ///     A partial update
        /// </summary>
        [Obsolete("No more supported by underlying system.")]
        Partial,

        /// <summary>
        ///     An enum field
        /// </summary>
        Enum,        
        /// <summary>
        ///     A field that may not have a value.
        /// </summary>
        Null

        #endregion
    }
}
