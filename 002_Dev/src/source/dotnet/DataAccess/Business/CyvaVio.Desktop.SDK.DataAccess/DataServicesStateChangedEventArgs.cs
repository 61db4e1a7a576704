using System;

using CyvaVio.Desktop.SDK.DataAccess.Common;

namespace CyvaVio.Desktop.SDK.DataAccess
{
    /// <summary>
    ///     Represents the event args for <see cref="IDataServices.DataServicesStateChanged" />.
    /// </summary>
    public class DataServicesStateChangedEventArgs : EventArgs
    {
        private readonly DataServicesState state;

        /// <summary>
        ///     Parametrized constructor.
        /// </summary>
        /// <param name="state"></param>
        public DataServicesStateChangedEventArgs(DataServicesState state)
        {
            this.state = state;
        }

        /// <summary>
        ///     Gets the actual state of <see cref="IDataServices.DataServicesStateChanged" />.
        /// </summary>
        public DataServicesState State
        {
            get
            {
                return this.state;
            }
        }
    }    
}
