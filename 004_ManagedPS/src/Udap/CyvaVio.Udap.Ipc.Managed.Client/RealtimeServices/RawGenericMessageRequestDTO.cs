/*
 * Protobuf-net contract for a single-item generic message request, converted to and from
 * RawGenericMessageRequest. It matches the Ex request field for field, except that tag 2 holds a
 * single Item string rather than an Items array.
 */
using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    class RawGenericMessageRequestDTO
    {
        [ProtoMember(1)]
        internal string[] FieldNames
        {
            get;
            set;
        }

        [ProtoMember(2)]
        internal string Item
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

        /// <summary>
        /// DataModel is a bare int here and is copied through without any enum cast, while
        /// DataModelName travels beside it as text.
        /// </summary>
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
        /// DateAndTimeMode is cast through int, so TimeAndDateModeDTO and TimeAndDateMode must keep
        /// equal numbers. FieldNames is handed over as the same array, not a copy.
        /// </summary>
        internal RawGenericMessageRequest ConvertToAPIObject()
        {
            return new RawGenericMessageRequest
            {
                FieldNames = this.FieldNames,
                Item = this.Item,
                Service = this.Service,
                AllFields = this.AllFields,
                DateAndTimeMode = (TimeAndDateMode)(int)this.DateAndTimeMode,
                DataModel = this.DataModel,
                DataModelName = this.DataModelName,
            };
        }

        internal static RawGenericMessageRequestDTO CreateDTOObjectFromAPIObject(RawGenericMessageRequest toBeCopied)
        {
            return new RawGenericMessageRequestDTO
            {
                FieldNames = toBeCopied.FieldNames,
                Item = toBeCopied.Item,
                Service = toBeCopied.Service,
                AllFields = toBeCopied.AllFields,
                DateAndTimeMode = (TimeAndDateModeDTO)(int)toBeCopied.DateAndTimeMode,
                DataModel = toBeCopied.DataModel,
                DataModelName = toBeCopied.DataModelName,
            };
        }
    };
}
