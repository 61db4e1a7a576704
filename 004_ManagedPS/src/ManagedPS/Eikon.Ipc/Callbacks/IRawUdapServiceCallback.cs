/*
 * Receives session and data-service state changes and answers an asynchronous IsAlive query,
 * optionally within a timeout.
 */
using System.Threading.Tasks;
namespace CyvaVio.Eikon.Ipc
{
    public interface IRawUdapServiceCallback
    {
        void OnUdapStateChanged(UdapServiceState state);
        void OnDataServiceStateChanged(ServiceStateResult serviceState);
        Task<bool> IsAlive();
        Task<bool> IsAlive(System.TimeSpan timeout);
    }
}
