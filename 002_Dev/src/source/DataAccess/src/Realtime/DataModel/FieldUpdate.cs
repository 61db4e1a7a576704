using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    public class FieldUpdate
    {
        private readonly FieldDescriptor descriptor;
        private readonly FieldValue value;

        public FieldUpdate(FieldDescriptor descriptor, FieldValue value)
        {
            this.value = value;
            this.descriptor = descriptor;
        }

        /// <summary>
        /// The name of this field.
        /// </summary>
        public String Field
        {
            get { return Descriptor.Name; }
        }

        /// <summary>
        /// The value of this field.
        /// </summary>
        public FieldValue Value
        {
            get { return value; }
        }

        /// <summary>
        /// The full description of this field.
        /// </summary>
        public FieldDescriptor Descriptor
        {
            get { return descriptor; }
        }
    }
}
