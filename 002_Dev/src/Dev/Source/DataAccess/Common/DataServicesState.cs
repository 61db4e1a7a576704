/*
 * Lists data services states; None is zero, later members count upward.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.Common
{
    public enum DataServicesState
    {
        None = 0,
        Error,
        Up,
        Down,
        LocalMode,
        EikonClosing,
        EikonStarting
    }
}
