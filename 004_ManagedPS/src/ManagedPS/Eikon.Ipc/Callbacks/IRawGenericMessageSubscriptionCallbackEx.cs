/*
 * Callback contract for an extended generic-message subscription: record images and updates, a
 * single item status, message batches and errors, each tagged with the subscription id.
 */
namespace CyvaVio.Eikon.Ipc
{
    public interface IRawGenericMessageSubscriptionCallbackEx
    {
        void OnImage(int subscriptionId, RawRealtimeRecord[] records);
        void OnUpdate(int subscriptionId, RawRealtimeRecord[] records);
        void OnStatus(int subscriptionId, RawRealtimeStatus itemStatus);
        void OnGenericMessage(int subscriptionId, RawGenericMessage[] messages);
        void OnGenericMessageError(int subscriptionId, int errorCode, string errorMessage);
    }
}
