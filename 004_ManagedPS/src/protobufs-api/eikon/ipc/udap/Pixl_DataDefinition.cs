namespace CyvaVio.Eikon.Ipc
{
    using ProtoBuf;

    /// <summary>
    /// Defines types of field derived based on Pixl datatypes.
    /// </summary>
    public enum FieldType
    {
        /// <summary>
        /// Defines No type specified
        /// </summary>
        None,
        
        /// <summary>
        /// Defines types of field derived based on Pixl_ValInt
        /// </summary>
        Pixl_ValInt,
        
        /// <summary>
        /// Defines types of field derived based on Pixl_ValAlpha
        /// </summary>
        Pixl_ValAlpha,

        /// <summary>
        /// Defines types of field derived based on Pixl_ValPrice
        /// </summary>
        Pixl_ValPrice,
        
        /// <summary>
        /// Defines types of field derived based on Pixl_ValFraction
        /// </summary>
        Pixl_ValFraction,

        /// <summary>
        /// Defines types of field derived based on Pixl_ValDate
        /// </summary>
        Pixl_ValDate,

        /// <summary>
        /// Defines types of field derived based on Pixl_ValTime
        /// </summary>
        Pixl_ValTime,

        /// <summary>
        /// Defines types of field derived based on Pixl_ValInt64
        /// </summary>
        Pixl_ValInt64,       

        /// <summary>
        /// Defines types of field derived based on Pixl_ValPartial
        /// </summary>
        Pixl_ValPartial,

        /// <summary>
        /// Defines types of field derived based on Pixl_ValEnum
        /// </summary>
        Pixl_ValEnum,
        
        /// <summary>
        /// Defines types of field derived based on Pixl_ValNull
        /// </summary>
        Pixl_ValNull,       
    }

    [ProtoContract]
    internal enum FieldTypeDTO
    {
        [ProtoEnum(Name = "FieldTypeDTO_None", Value = 0)]
        FieldTypeDTO_None = 0,

        [ProtoEnum(Name = "FieldTypeDTO_Pixl_ValInt", Value = 1)]
        FieldTypeDTO_Pixl_ValInt = 1,

        [ProtoEnum(Name = "FieldTypeDTO_Pixl_ValAlpha", Value = 2)]
        FieldTypeDTO_Pixl_ValAlpha = 2,

        [ProtoEnum(Name = "FieldTypeDTO_Pixl_ValPrice", Value = 3)]
        FieldTypeDTO_Pixl_ValPrice = 3,

        [ProtoEnum(Name = "FieldTypeDTO_Pixl_ValFraction", Value = 4)]
        FieldTypeDTO_Pixl_ValFraction = 4,

        [ProtoEnum(Name = "FieldTypeDTO_Pixl_ValDate", Value = 5)]
        FieldTypeDTO_Pixl_ValDate = 5,

        [ProtoEnum(Name = "FieldTypeDTO_Pixl_ValTime", Value = 6)]
        FieldTypeDTO_Pixl_ValTime = 6,

        [ProtoEnum(Name = "FieldTypeDTO_Pixl_ValInt64", Value = 7)]
        FieldTypeDTO_Pixl_ValInt64 = 7,

        [ProtoEnum(Name = "FieldTypeDTO_Pixl_ValPartial", Value = 8)]
        FieldTypeDTO_Pixl_ValPartial = 8,

        [ProtoEnum(Name = "FieldTypeDTO_Pixl_ValEnum", Value = 9)]
        FieldTypeDTO_Pixl_ValEnum = 9,

        [ProtoEnum(Name = "FieldTypeDTO_Pixl_ValNull", Value = 10)]
        FieldTypeDTO_Pixl_ValNull = 10,
    }
}
