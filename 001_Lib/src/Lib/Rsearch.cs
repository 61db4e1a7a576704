using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RSearch
{
    [Guid("1848049D-3B91-4AE3-94B0-67B010FEC37D")]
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

    public delegate void _IRSearchQueryEvents_OnUpdateEventHandler([In][MarshalAs(UnmanagedType.Interface)] IRSearchResponse pIRSearchResponse);

    [Guid("99AD6584-E1F1-4C65-BA4F-09D34B35B8A6")]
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
    public enum RSearch_ClientType
    {
        RS_CT_EIKONEXCEL = 1,
        RS_CT_EIKONEXCELWM,
        RS_CT_EIKON
    }

    /// <summary>
    /// A search query: started with <see cref="Query"/>, answered through <see cref="_IRSearchQueryEvents_Event.OnUpdate"/>.
    /// Declared here without [TypeIdentifier] (the fragment names it only as the result of <see cref="IRSearchMgr.CreateRSearchQuery"/>).
    /// </summary>
    public interface RSearchQuery : IRSearchQuery, _IRSearchQueryEvents_Event
    {
    }

    /// <summary>
    /// The methods of a search query.
    /// </summary>
    public interface IRSearchQuery
    {
        /// <summary>
        /// Starts the query; the response arrives through the OnUpdate event.
        /// </summary>
        /// <param name="assetClass">The asset class searched, e.g. EQUITY.</param>
        /// <param name="criteria">The criteria, e.g. <c>Search:'vod' </c>.</param>
        /// <param name="options">The options, e.g. <c>NBROWS:2000</c>.</param>
        void Query([In] string assetClass, [In] string criteria, [In] string options);
    }

    /// <summary>
    /// The events of a search query.
    /// </summary>
    public interface _IRSearchQueryEvents_Event
    {
        /// <summary>
        /// Raised with the response of the query.
        /// </summary>
        event _IRSearchQueryEvents_OnUpdateEventHandler OnUpdate;
    }
}
