using System;
using System.Linq;

namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class RawGenericMessageRequestEx {

        /// <summary>
        /// Constructor
        /// </summary>
        public RawGenericMessageRequestEx() {
            this.Service = "Q";
            this.AllFields = true;
            this.DateAndTimeMode = TimeAndDateMode.UserLocalTimeAndDate;
            DataModel = 4;
        }

        /// <summary>
        /// Array Field names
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
