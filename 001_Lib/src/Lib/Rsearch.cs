using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RSearch
{
    [Guid("1848049D-3B91-4AE3-94B0-67B010FEC37D")]
    [TypeIdentifier]
    [ComImport]
    public interface IRSearchInstrumentsList
    {
        [DispId(1)]
        int Count
        {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(0)]
        IRSearchInstrument this[[In][MarshalAs(UnmanagedType.Struct)] object vIndex]
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    [Guid("6C2DB3DC-2E9E-4CEA-84F9-D225455F6400")]
    [DefaultMember("Code")]
    [TypeIdentifier]
    [ComImport]
    public interface IRSearchInstrument
    {
        [DispId(0)]
        string Code
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    [TypeIdentifier("3e8472b6-0a07-441d-82fd-4ee4bf7f8401", "RSearch._IRSearchQueryEvents_OnUpdateEventHandler")]
    public delegate void _IRSearchQueryEvents_OnUpdateEventHandler([In][MarshalAs(UnmanagedType.Interface)] IRSearchResponse pIRSearchResponse);

    [Guid("99AD6584-E1F1-4C65-BA4F-09D34B35B8A6")]
    [TypeIdentifier]
    [ComImport]
    public interface IRSearchResponse
    {
        [DispId(2)]
        object Instruments
        {
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }
    }

    [Guid("9AC9348C-68B6-4D43-8719-8809A74F8494")]
    [TypeIdentifier]
    [ComImport]
    public interface IRSearchMgr
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Initialize([In] RSearch_ClientType clientType, [In][Optional][MarshalAs(UnmanagedType.Struct)] object varILogger);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RSearchQuery CreateRSearchQuery([In] int lCookie);
    }

    [Guid("B4DC0501-F7C9-4FBE-94E0-8B2523BE2E15")]
    [TypeIdentifier("3e8472b6-0a07-441d-82fd-4ee4bf7f8401", "RSearch.RSearch_ClientType")]
    public enum RSearch_ClientType
    {
        RS_CT_EIKONEXCEL = 1,
        RS_CT_EIKONEXCELWM,
        RS_CT_EIKON
    }
}
