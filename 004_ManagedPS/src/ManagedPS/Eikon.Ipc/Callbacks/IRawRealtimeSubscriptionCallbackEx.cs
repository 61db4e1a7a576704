/*
 * Extended realtime callback with the same image and update calls, but statuses arrive together as
 * an array of RawRealtimeStatus.
 */
namespace CyvaVio.Eikon.Ipc
{
    public interface IRawRealtimeSubscriptionCallbackEx
    {
        void OnImage(int subscriptionId, RawRealtimeRecord[] records);
        void OnUpdate(int subscriptionId, RawRealtimeRecord[] records);
        void OnStatusEx(int subscriptionId, RawRealtimeStatus[] itemStatuses);
    }
}
