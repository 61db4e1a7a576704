namespace CyvaVio.Eikon.Ipc
{
    using ProtoBuf;
    using System;

    using CyvaVio.Eikon.Ipc.Base;
    using CyvaVio.Eikon.Ipc.Stubs;
    using CyvaVio.Eikon.Ipc.Proxies;
    using ProtoBuf.Meta;

    /// <summary>
    /// Provides the version of the udap contract.
    /// </summary>
    [Obsolete("Use CyvaVio.Eikon.Ipc.ContractVersion class instead.")]
    public static class UdapVersion
    {
        /// <summary>
        /// Gets the current version of the udap contract.
        /// </summary>
        [Obsolete("Use CyvaVio.Eikon.Ipc.ContractVersion.Current class instead.")]
        public static Version Current
        {
            get
            {
                return ContractVersion.Current;
            }
        }
    }

    /// <summary>
    /// Defines critical types/enumerations are used to define
    /// the result/error types of udap service operations.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// Defines No udap service error was detected
        /// during given udap operation.
        /// </summary>
        NoError,
        
        /// <summary>
        /// Defines udap service error of type 'no listener configured'
        /// arised during given udap operation.
        /// </summary>
        NoListenerConfigured,

        /// <summary>
        /// Defines udap service error of type 'listener already configured'
        /// arised during given udap operation.
        /// </summary>
        ListenerAlreadyConfigured,

        /// <summary>
        /// Defines udap service error of type 'invalid client cookie'
        /// arised during given udap operation.
        /// </summary>
        InvalidCookie,

        TSIInitializationFailed,

        Other,
    }

    [ProtoContract]
    internal enum ErrorTypeDTO
    {
        [ProtoEnum(Name = "ErrorTypeDTO_NoError", Value = 0)]
        ErrorTypeDTO_NoError = 0,

        [ProtoEnum(Name = "ErrorTypeDTO_NoListenerConfigured", Value = 1)]
        ErrorTypeDTO_NoListenerConfigured = 1,

        [ProtoEnum(Name = "ErrorTypeDTO_ListenerAlreadyConfigured", Value = 2)]
        ErrorTypeDTO_ListenerAlreadyConfigured = 2,

        [ProtoEnum(Name = "ErrorTypeDTO_InvalidCookie", Value = 3)]
        ErrorTypeDTO_InvalidCookie = 3,

        [ProtoEnum(Name = "ErrorTypeDTO_TSIInitializationFailed", Value = 4)]
        ErrorTypeDTO_TSIInitializationFailed = 4,

        [ProtoEnum(Name = "ErrorTypeDTO_Other", Value = 5)]
        ErrorTypeDTO_Other = 5,
    }

    /// <summary>
    /// Defines only few predefined http services
    /// provided by Udap.
    /// </summary>
    public enum HttpService
    {
        /// <summary>
        /// Defines dummy http service that means no service
        /// is specified, invalid http service.
        /// </summary>
        None,

        /// <summary>
        /// Defines DataCloud http service.
        /// </summary>
        DataCloud,

        /// <summary>
        /// Defines CyvaVio Workspace Financial Calculation Platform.
        /// </summary>
        Udf,
    }

    [ProtoContract]
    internal enum HttpServiceDTO
    {
        [ProtoEnum(Name = "HttpServiceDTO_None", Value = 0)]
        HttpServiceDTO_None = 0,

        [ProtoEnum(Name = "HttpServiceDTO_DataCloud", Value = 1)]
        HttpServiceDTO_DataCloud = 1,

        [ProtoEnum(Name = "HttpServiceDTO_Udf", Value = 2)]
        HttpServiceDTO_Udf = 2,
    }
}
