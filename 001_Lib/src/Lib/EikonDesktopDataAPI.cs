using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EikonDesktopDataAPI
{
    [Guid("60107A75-F787-432C-9016-78F91C727EC6")]
    public enum EEikonStatus
    {
        Disconnected = 0,
        Connected = 1,
        LocalMode = 2,
        Offline = 4,
        Disconnected_No_license_agreement_sign_off = 8
    }

    public delegate void _IEikonDesktopDataAPIEvents_OnStatusChangedEventHandler([In] EEikonStatus EStatus);

    /// <summary>
    /// The desktop data API object (declared here without [TypeIdentifier]).
    /// </summary>
    public interface EikonDesktopDataAPI : IEikonDesktopDataAPI, _IEikonDesktopDataAPIEvents_Event
    {
    }

    /// <summary>
    /// The methods of the desktop data API object.
    /// </summary>
    public interface IEikonDesktopDataAPI
    {
        /// <summary>
        /// Connects to the desktop; the status arrives through the OnStatusChanged event.
        /// </summary>
        /// <returns>The status of the call.</returns>
        EEikonStatus Initialize();

        /// <summary>
        /// Creates a Dex2 manager (a <see cref="Dex2.Dex2Mgr"/>).
        /// </summary>
        /// <returns>The manager.</returns>
        object CreateDex2Mgr();

        /// <summary>
        /// Creates a search manager (an <see cref="RSearch.IRSearchMgr"/>).
        /// </summary>
        /// <returns>The manager.</returns>
        object CreateRSearchMgr();
    }

    /// <summary>
    /// The events of the desktop data API object.
    /// </summary>
    public interface _IEikonDesktopDataAPIEvents_Event
    {
        /// <summary>
        /// Raised when the connection status changes.
        /// </summary>
        event _IEikonDesktopDataAPIEvents_OnStatusChangedEventHandler OnStatusChanged;
    }
}
