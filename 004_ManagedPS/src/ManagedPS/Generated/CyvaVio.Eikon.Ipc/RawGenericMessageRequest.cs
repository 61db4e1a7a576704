using System;
using System.Linq;

namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class RawGenericMessageRequest {

        /// <summary>
        /// Constructor
        /// </summary>
        public RawGenericMessageRequest() {
            this.Service = "Q";
            this.AllFields = true;
            this.DateAndTimeMode = TimeAndDateMode.UserLocalTimeAndDate;
            DataModel = 4;
        }

        /// <summary>
        /// Array of field names
        /// </summary>
        public string[] FieldNames { get; set; }

        /// <summary>
        /// Item name.
        /// </summary>
        public string Item { get; set; }

        /// <summary>
        /// Name of the service to request the item from.
        /// </summary>
        public string Service { get; set; }

        /// <summary>
        /// Is all fields requested
        /// </summary>
        public bool AllFields { get; set; }

        /// <summary>
        /// Date nad time mode
        /// </summary>
        public TimeAndDateMode DateAndTimeMode { get; set; }

        /// <summary>
        /// Data model 
        /// </summary>
        public int DataModel { get; set; }

        /// <summary>
        /// Data model name
        /// </summary>
        public string DataModelName { get; set; }

    /* This file was generated. Do not edit. */
    }
}
