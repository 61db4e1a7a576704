using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Dex2
{
    [Guid("A5AE81CA-B1A1-4521-8346-4714890C9B47")]
    [TypeIdentifier("89cb9aa2-9658-4d64-a86f-c6a4d89778bf", "Dex2.DEX2_DataStatus")]
    public enum DEX2_DataStatus
    {
        DE_DS_FULL = 1,
        DE_DS_PARTIAL = 2,
        DE_DS_NULL_ERROR = 3,
        DE_DS_NULL_EMPTY = 4,
        DE_DS_NULL_TIMEOUT = 5
    }

    [Guid("CA349B32-C754-446E-9EA5-FB779DD84C4F")]
    [TypeIdentifier("89cb9aa2-9658-4d64-a86f-c6a4d89778bf", "Dex2.DEX2_MetadataCaller")]
    public enum DEX2_MetadataCaller
    {
        DE_MC_UNKNOWN,
        DE_MC_XTRA,
        DE_MC_POWERLINK,
        DE_MC_RKWM,
        DE_MC_ADC_UNKNOWN,
        DE_MC_ADC_XTRA,
        DE_MC_ADC_POWERLINK,
        DE_MC_ADC_RKWM
    }

    [TypeIdentifier]
    [CompilerGenerated]
    [Guid("F66C903B-D93F-49FE-B7C6-294A01B3239B")]
    [ComImport]
    public interface IDex2Mgr2
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Initialize([In] DEX2_MetadataCaller a_caller, [In][Optional][MarshalAs(UnmanagedType.Struct)] object varILogger);
    }

    [TypeIdentifier]
    [CompilerGenerated]
    [Guid("DDEAD50E-4D36-4713-A553-6B365A7621EC")]
    [ComImport]
    public interface IRData
    {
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

        [DispId(5)]
        object Data
        {
            [DispId(5)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Subscribe([In] bool UseCache = true);

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Refresh();
    }

    [TypeIdentifier("89cb9aa2-9658-4d64-a86f-c6a4d89778bf", "Dex2._IRDataEvents_OnUpdateEventHandler")]
    public delegate void _IRDataEvents_OnUpdateEventHandler(DEX2_DataStatus DataStatus, [MarshalAs(UnmanagedType.Struct)] object Error);
}
