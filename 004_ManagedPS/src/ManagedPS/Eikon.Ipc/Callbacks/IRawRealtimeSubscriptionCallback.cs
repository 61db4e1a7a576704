/*
 * Callback contract for a plain realtime subscription: record images, record updates and a
 * per-item integer status code.
 */
namespace CyvaVio.Eikon.Ipc
{
    public interface IRawRealtimeSubscriptionCallback
    {
        void OnImage(int subscriptionId, RawRealtimeRecord[] records);
        void OnUpdate(int subscriptionId, RawRealtimeRecord[] records);
        void OnStatus(int subscriptionId, string item, int statusCode);
    }
}
