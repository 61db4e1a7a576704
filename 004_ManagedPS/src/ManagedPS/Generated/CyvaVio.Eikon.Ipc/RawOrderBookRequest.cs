using System;
using System.Linq;

namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class RawOrderBookRequest {

        /// <summary>
        /// Constructor
        /// </summary>
        public RawOrderBookRequest() {
            Service = "Q";
            Mode = OpenMode.Normal;
            AllFields = true;
            DateAndTimeMode = TimeAndDateMode.UserLocalTimeAndDate;
            Model = DataModel.MarketPrice;
        }

        /// <summary>
        /// Array of field names
        /// </summary>
        public string[] FieldNames { get; set; }

        /// <summary>
        /// Array of item/chain names.
        /// </summary>
        public string[] Items { get; set; }

        /// <summary>
        /// Name of the service to request the item from.
        /// </summary>
        public string Service { get; set; }

        /// <summary>
        /// Open Mode
        /// </summary>
        public OpenMode Mode { get; set; }

        /// <summary>
        /// True to request all fields, False if not(in this case we need to define specific fields)
        /// </summary>
        public bool AllFields { get; set; }

        /// <summary>
        /// Date and time mode
        /// </summary>
        public TimeAndDateMode DateAndTimeMode { get; set; }

        /// <summary>
        /// Data model the item belongs to.
        /// </summary>
        public DataModel Model { get; set; }

    /* This file was generated. Do not edit. */
    }
}
