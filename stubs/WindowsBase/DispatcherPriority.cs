// STAND-IN for WindowsBase's System.Windows.Threading.DispatcherPriority: the priorities of WPF, in the same order.
namespace System.Windows.Threading
{
    /// <summary>
    /// The priorities at which operations are run by the <see cref="Dispatcher"/>; a higher value runs first.
    /// </summary>
    public enum DispatcherPriority
    {
        Invalid = -1,
        Inactive = 0,
        SystemIdle,
        ApplicationIdle,
        ContextIdle,
        Background,
        Input,
        Loaded,
        Render,
        DataBind,
        Normal,
        Send
    }
}
