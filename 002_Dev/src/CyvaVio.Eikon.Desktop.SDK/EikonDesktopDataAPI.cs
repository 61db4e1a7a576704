/*
 * Declares two environment checks, each answering with a boolean.
 */
namespace CyvaVio.Desktop.SDK.Tools
{
    interface IEikonEnvironment
    {
        bool IsRunningInEikonBox();

        bool IsEikonRunning();
    }
}
