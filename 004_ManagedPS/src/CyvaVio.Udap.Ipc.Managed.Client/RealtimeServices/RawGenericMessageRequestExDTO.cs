/*
 * Mirrors a RawGenericMessageRequestEx as a protobuf-net contract so it can be serialized, with
 * one conversion method for each direction. The DTO and the API object carry the same seven
 * values. Arrays are assigned by reference, so after a conversion both objects share the same
 * FieldNames and Items arrays.
 */
using ProtoBuf;

#pragma warning disable 1591

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    class RawGenericMessageRequestExDTO
    {

        /// <summary>
        /// Tags 1 to 7 identify each property in serialized data, so renumbering or reusing a tag
        /// stops data written with the old numbers from reading back into the right property.
        /// </summary>
        [ProtoMember(1)]
        internal string[] FieldNames
        {
            get;
            set;
        }

        [ProtoMember(2)]
        internal string[] Items
        {
            get;
            set;
        }

        [ProtoMember(3)]
        internal string Service
        {
            get;
            set;
        }

        [ProtoMember(4)]
        internal bool AllFields
        {
            get;
            set;
        }

        [ProtoMember(5)]
        internal TimeAndDateModeDTO DateAndTimeMode
        {
            get;
            set;
        }

        [ProtoMember(6)]
        internal int DataModel
        {
            get;
            set;
        }

        [ProtoMember(7)]
        internal string DataModelName
        {
            get;
            set;
        }

        /// <summary>
        /// The enum is cast through int, so TimeAndDateModeDTO and TimeAndDateMode must keep the
        /// same numeric values. A number with no matching member is carried over unchanged rather
        /// than rejected.
        /// </summary>
        internal RawGenericMessageRequestEx ConvertToAPIObject()
        {
            return new RawGenericMessageRequestEx
            {
                FieldNames = this.FieldNames,
                Items = this.Items,
                Service = this.Service,
                AllFields = this.AllFields,
                DateAndTimeMode = (TimeAndDateMode)(int)this.DateAndTimeMode,
                DataModel = this.DataModel,
                DataModelName = this.DataModelName,
            };
        }

        internal static RawGenericMessageRequestExDTO CreateDTOObjectFromAPIObject(RawGenericMessageRequestEx toBeCopied)
        {
            return new RawGenericMessageRequestExDTO
            {
                FieldNames = toBeCopied.FieldNames,
                Items = toBeCopied.Items,
                Service = toBeCopied.Service,
                AllFields = toBeCopied.AllFields,
                DateAndTimeMode = (TimeAndDateModeDTO)(int)toBeCopied.DateAndTimeMode,
                DataModel = toBeCopied.DataModel,
                DataModelName = toBeCopied.DataModelName,
            };
        }
    };
}
