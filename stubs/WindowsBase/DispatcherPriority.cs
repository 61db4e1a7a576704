// STAND-IN for WindowsBase's System.Windows.Threading.DispatcherPriority: the WPF priorities the code uses, with WPF's values.
namespace System.Windows.Threading
{
    /// <summary>
    /// The priorities at which operations are run by the <see cref="Dispatcher"/>; a higher value runs first.
    /// </summary>
    public enum DispatcherPriority
    {
        /// <summary>Background work: runs once no operation of a higher priority is queued.</summary>
        Background = 4,

        /// <summary>The priority of posted work.</summary>
        Normal = 9,

        /// <summary>The highest priority, that of <see cref="Dispatcher.Invoke"/>.</summary>
        Send = 10
    }
}
