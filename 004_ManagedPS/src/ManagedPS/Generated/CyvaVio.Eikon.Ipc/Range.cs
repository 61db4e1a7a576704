using System;

namespace CyvaVio.Eikon.Ipc {
    /* This file was generated. Do not edit. */
    public class Range {

        /// <summary>
        /// Default constructor
        /// </summary>
        public Range() {
            Begin = 0;
            End = 0;
        }

        /// <summary>
        /// A positive integer, greater or equal to 1. If IgnoreEmptyElements is set to true, it defines the index of the first non-empty element of the chain. In any case, it never exceeds End + 1.
        /// </summary>
        public int Begin { get; set; }

        /// <summary>
        /// A positive integer or 0 if chain is empty. If IgnoreEmptyElements is set to true, it defines the index of the last non-empty element of the chain. Otherwise it always defines the size of the chain.
        /// </summary>
        public int End { get; set; }

    /* This file was generated. Do not edit. */
    }
}
