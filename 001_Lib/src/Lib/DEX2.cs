/*
 * Declares the managed side of a COM data-request API so that .NET code can call an unmanaged
 * component through interop. A manager is initialized through IDex2Mgr2 with a caller kind and an
 * optional logger. The int it returns is what IDex2Mgr.CreateRData takes as its cookie. Each
 * request holds instrument, field, request and display settings as VARIANT-marshalled objects and
 * is driven by Subscribe or Refresh. It reports through OnUpdate with a DEX2_DataStatus and an
 * error VARIANT, and its result is read from Data.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Dex2
{
    [Guid("A5AE81CA-B1A1-4521-8346-4714890C9B47")]
    public enum DEX2_DataStatus
    {
        /// <summary>
        /// Values start at 1, so a default-initialized DEX2_DataStatus, which is 0, matches no
        /// named member.
        /// </summary>
        DE_DS_FULL = 1,
        DE_DS_PARTIAL = 2,
        DE_DS_NULL_ERROR = 3,
        DE_DS_NULL_EMPTY = 4,
        DE_DS_NULL_TIMEOUT = 5
    }

    [Guid("CA349B32-C754-446E-9EA5-FB779DD84C4F")]
    public enum DEX2_MetadataCaller
    {
        /// <summary>
        /// Members are implicitly numbered 0 through 7, and the four ADC values follow the four
        /// plain ones in the same order. Each ADC value is therefore its plain counterpart plus 4,
        /// for example DE_MC_XTRA is 1 and DE_MC_ADC_XTRA is 5. Reordering the members changes the
        /// numbers passed to the component.
        /// </summary>
        DE_MC_UNKNOWN,
        DE_MC_XTRA,
        DE_MC_POWERLINK,
        DE_MC_RKWM,
        DE_MC_ADC_UNKNOWN,
        DE_MC_ADC_XTRA,
        DE_MC_ADC_POWERLINK,
        DE_MC_ADC_RKWM
    }

    [CompilerGenerated]
    [Guid("F66C903B-D93F-49FE-B7C6-294A01B3239B")]
    [ComImport]
    public interface IDex2Mgr2
    {
        /// <summary>
        /// With ComImport and InternalCall there is no managed body, and the runtime forwards the
        /// call through COM interop. The caller value crosses as its underlying int, and the logger
        /// crosses as a VARIANT.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Initialize([In] DEX2_MetadataCaller a_caller, [In][Optional][MarshalAs(UnmanagedType.Struct)] object varILogger);
    }

    [CompilerGenerated]
    [Guid("DDEAD50E-4D36-4713-A553-6B365A7621EC")]
    [ComImport]
    public interface IRData
    {
        /// <summary>
        /// Every settable property here is marshalled as UnmanagedType.Struct, that is a VARIANT.
        /// Any value a VARIANT can hold, such as a string or an array, can therefore be assigned.
        /// </summary>
        [DispId(1)]
        object InstrumentIDList
        {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [DispId(2)]
        object FieldList
        {
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [DispId(3)]
        object RequestParam
        {
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [DispId(4)]
        object DisplayParam
        {
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Data has a getter only, so results can be read from it but never assigned.
        /// </summary>
        [DispId(5)]
        object Data
        {
            [DispId(5)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }

        /// <summary>
        /// The default of true is supplied by the C# compiler at each call site that omits
        /// UseCache.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Subscribe([In] bool UseCache = true);

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Refresh();
    }

    public delegate void _IRDataEvents_OnUpdateEventHandler(DEX2_DataStatus DataStatus, [MarshalAs(UnmanagedType.Struct)] object Error);

    /// <summary>
    /// The Dex2 manager object (declared here without [TypeIdentifier]).
    /// </summary>
    public interface Dex2Mgr : IDex2Mgr, IDex2Mgr2
    {
    }

    /// <summary>
    /// The Dex2 manager: creates data requests.
    /// </summary>
    public interface IDex2Mgr
    {
        /// <summary>
        /// Creates a data request for the cookie returned by <see cref="IDex2Mgr2.Initialize"/>.
        /// </summary>
        /// <param name="lCookie">The cookie.</param>
        /// <returns>The data request.</returns>
        RData CreateRData([In] int lCookie);
    }

    /// <summary>
    /// A Dex2 data request (declared here without [TypeIdentifier]).
    /// </summary>
    public interface RData : IRData, _IRDataEvents_Event
    {
    }

    /// <summary>
    /// The events of a Dex2 data request.
    /// </summary>
    public interface _IRDataEvents_Event
    {
        /// <summary>
        /// Raised when the data (<see cref="IRData.Data"/>) has arrived or failed.
        /// </summary>
        event _IRDataEvents_OnUpdateEventHandler OnUpdate;
    }
}
