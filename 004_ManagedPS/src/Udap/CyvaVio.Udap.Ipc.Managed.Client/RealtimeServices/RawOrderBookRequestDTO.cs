/*
 * Protobuf-net contract for an order book request over several items, with one conversion each way
 * to RawOrderBookRequest. Three enums (Mode, DateAndTimeMode and Model) cross by numeric value
 * through int casts, so each DTO enum must keep the numbers of its API counterpart.
 */
using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    class RawOrderBookRequestDTO
    {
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
        internal OpenModeDTO Mode
        {
            get;
            set;
        }

        [ProtoMember(5)]
        internal bool AllFields
        {
            get;
            set;
        }

        [ProtoMember(6)]
        internal TimeAndDateModeDTO DateAndTimeMode
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the generic message requests, the data model here is a DataModelDTO enum rather
        /// than an int plus a name.
        /// </summary>
        [ProtoMember(7)]
        internal DataModelDTO Model
        {
            get;
            set;
        }

        /// <summary>
        /// Each cast keeps the number and only changes the enum type; for example, an OpenModeDTO
        /// member with value 1 becomes the OpenMode member with value 1. A number with no member is
        /// carried through without error.
        /// </summary>
        internal RawOrderBookRequest ConvertToAPIObject()
        {
            return new RawOrderBookRequest
            {
                FieldNames  = this.FieldNames,
                Items = this.Items,
                Service = this.Service,
                Mode = (OpenMode) (int)this.Mode,
                AllFields = this.AllFields,
                DateAndTimeMode = (TimeAndDateMode)(int)this.DateAndTimeMode,
                Model = (DataModel)(int)this.Model,
            };
        }

        internal static RawOrderBookRequestDTO CreateDTOObjectFromAPIObject(RawOrderBookRequest toBeCopied)
        {
            return new RawOrderBookRequestDTO
                       {
                           FieldNames = toBeCopied.FieldNames,
                           Items = toBeCopied.Items,
                           Service = toBeCopied.Service,
                           Mode = (OpenModeDTO) (int)toBeCopied.Mode,
                           AllFields = toBeCopied.AllFields,
                           DateAndTimeMode = (TimeAndDateModeDTO)(int)toBeCopied.DateAndTimeMode,
                           Model = (DataModelDTO)(int)toBeCopied.Model,
                       };
        }
    };
}
