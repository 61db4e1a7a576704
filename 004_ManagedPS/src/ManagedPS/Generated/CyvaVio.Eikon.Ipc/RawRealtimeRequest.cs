using System;
using System.Linq;

namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class RawRealtimeRequest {

        /// <summary>
        /// Constructor
        /// </summary>
        public RawRealtimeRequest() {
            this.Service = "Q";
            this.Mode = OpenMode.Normal;
            this.AllFields = true;
            this.DateAndTimeMode = TimeAndDateMode.UserLocalTimeAndDate;
        }

        /// <summary>
        /// Array of field names
        /// </summary>
        public string[] FieldNames { get; set; }

        /// <summary>
        /// Array of item names.
        /// </summary>
        public string[] Items { get; set; }

        /// <summary>
        /// Name of the service to request the item from.
        /// </summary>
        public string Service { get; set; }

        /// <summary>
        /// Real Time Open Mode
        /// </summary>
        public OpenMode Mode { get; set; }

        /// <summary>
        /// True to request all fields, False if not(in this case we need to define specific fields)
        /// </summary>
        public bool AllFields { get; set; }

        /// <summary>
        /// Date and Time Mode
        /// </summary>
        public TimeAndDateMode DateAndTimeMode { get; set; }

    /* This file was generated. Do not edit. */
    }
}
