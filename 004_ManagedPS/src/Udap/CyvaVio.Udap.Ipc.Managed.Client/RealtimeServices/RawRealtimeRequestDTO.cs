/*
 * Protobuf-net contract for a realtime request over several items, converted to and from
 * RawRealtimeRequest. It uses the same first six tags as the order book request but has no data
 * model.
 */
using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    [ProtoContract]
    class RawRealtimeRequestDTO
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

        /// <summary>
        /// The OpenModeDTO value crosses to OpenMode by number, so both enums must keep matching
        /// values.
        /// </summary>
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

        internal RawRealtimeRequest ConvertToAPIObject()
        {
            return new RawRealtimeRequest
            {
                FieldNames  = this.FieldNames,
                Items = this.Items,
                Service = this.Service,
                Mode = (OpenMode) (int)this.Mode,
                AllFields = this.AllFields,
                DateAndTimeMode = (TimeAndDateMode)(int)this.DateAndTimeMode,
            };
        }

        /// <summary>
        /// Copies the API request into a new DTO, casting Mode and DateAndTimeMode through int.
        /// FieldNames and Items end up as the same arrays in both objects, so changing one after
        /// conversion changes the other.
        /// </summary>
        internal static RawRealtimeRequestDTO CreateDTOObjectFromAPIObject(RawRealtimeRequest toBeCopied)
        {
            return new RawRealtimeRequestDTO
                       {
                           FieldNames = toBeCopied.FieldNames,
                           Items = toBeCopied.Items,
                           Service = toBeCopied.Service,
                           Mode = (OpenModeDTO) (int)toBeCopied.Mode,
                           AllFields = toBeCopied.AllFields,
                           DateAndTimeMode = (TimeAndDateModeDTO)(int)toBeCopied.DateAndTimeMode,
                       };
        }
    };
}
