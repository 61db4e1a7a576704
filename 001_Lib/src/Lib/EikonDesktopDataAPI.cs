using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EikonDesktopDataAPI
{
    [Guid("60107A75-F787-432C-9016-78F91C727EC6")]
    [TypeIdentifier("CF3E8564-F9F5-4852-8297-BC0A2CFADFAD", "EikonDesktopDataAPI.EEikonStatus")]
    public enum EEikonStatus
    {
        Disconnected = 0,
        Connected = 1,
        LocalMode = 2,
        Offline = 4,
        Disconnected_No_license_agreement_sign_off = 8
    }

    [TypeIdentifier("CF3E8564-F9F5-4852-8297-BC0A2CFADFAD", "EikonDesktopDataAPI._IEikonDesktopDataAPIEvents_OnStatusChangedEventHandler")]
    public delegate void _IEikonDesktopDataAPIEvents_OnStatusChangedEventHandler([In] EEikonStatus EStatus);
}
