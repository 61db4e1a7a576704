/*
 * Converts the IPC-level UDAP service state into the data-access DataServicesState, mapping each
 * known value one to one and rejecting anything else.
 */
using System;

namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    internal static class DataServicesStateExtension
    {
        public static DataServicesState Convert(this Eikon.Ipc.UdapServiceState state)
        {
            switch (state)
            {
                case Eikon.Ipc.UdapServiceState.None:
                    return DataServicesState.None;
                case Eikon.Ipc.UdapServiceState.Online:
                    // Some names change here: Online becomes Up, Offline becomes Down, and Closing
                    // becomes EikonClosing.
                    return DataServicesState.Up;
                case Eikon.Ipc.UdapServiceState.Offline:
                    return DataServicesState.Down;
                case Eikon.Ipc.UdapServiceState.LocalMode:
                    return DataServicesState.LocalMode;
                case Eikon.Ipc.UdapServiceState.Closing:
                    return DataServicesState.EikonClosing;
                case Eikon.Ipc.UdapServiceState.Error:
                    return DataServicesState.Error;
                default:
                    // Values outside the listed cases, such as a casted integer, throw instead of
                    // defaulting.
                    throw new ArgumentOutOfRangeException("state");
            }
        }
    }
}
