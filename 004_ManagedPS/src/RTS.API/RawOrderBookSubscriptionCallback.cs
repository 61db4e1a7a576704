using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.Stubs
{
    /// <summary>
    /// Subscription callback
    /// </summary>
    public interface IRawOrderBookSubscriptionCallback
    {
        /// <summary>
        /// Called on first time publishing
        /// </summary>
        void OnImage(int subscriptionId, RawOrderBookRecord[] summary, RawOrderBookRecord[] bidSideRecords, RawOrderBookRecord[] askSideRecords);

        /// <summary>
        /// Called on consecutive updates
        /// </summary>
        void OnUpdate(int subscriptionId, RawOrderBookRecord[] summary, RawOrderBookRecord[] bidSideRecords, RawOrderBookKeyUpdate[] addedRemovedBidItems, RawOrderBookRecord[] askSideRecords, RawOrderBookKeyUpdate[] addedRemovedAskItems);

        /// <summary>
        /// Called on status change
        /// </summary>
        void OnStatus(int subscriptionId, string item, int statusCode);
    }
}
