namespace CyvaVio.Eikon.Ipc
{
    /// <summary>
    /// The options the generated proxies and stubs give each method. The same method gets different options on its two
    /// sides, so the infrastructure ignores them: a method is two-way when its proxy slot has a response handler.
    /// </summary>
    public enum ProxyStubOptions
    {
        /// <summary>No option.</summary>
        None,
        /// <summary>No option.</summary>
        NONE,
        /// <summary>The default options.</summary>
        Default,
        /// <summary>Message delivered as a post.</summary>
        Postal,
        /// <summary>Option 0.</summary>
        Opt0,
        /// <summary>An accessor method of a callback.</summary>
        AccessorMethodCallback,
        /// <summary>A request with a response.</summary>
        TwoWay,
        /// <summary>The method needs the IPC layer to be initialized.</summary>
        RequiresIPCInitialization,
        /// <summary>A request without response.</summary>
        OnewayMethod,
        /// <summary>The client side waits without time-out.</summary>
        ClientStubMethodTimeoutInfinite,
        /// <summary>The payload may travel through shared memory.</summary>
        SupportsSharedMemory
    }
}
