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
                case Eikon.Ipc.UdapServiceState.Up:
                    return DataServicesState.Up;
                case Eikon.Ipc.UdapServiceState.Down:
                    return DataServicesState.Down;
                case Eikon.Ipc.UdapServiceState.LocalMode:
                    return DataServicesState.LocalMode;
                case Eikon.Ipc.UdapServiceState.EikonClosing:
                    return DataServicesState.EikonClosing;
                case Eikon.Ipc.UdapServiceState.Error:
                    return DataServicesState.Error;
                default:
                    throw new ArgumentOutOfRangeException("state");
            }
        }
    }
}
