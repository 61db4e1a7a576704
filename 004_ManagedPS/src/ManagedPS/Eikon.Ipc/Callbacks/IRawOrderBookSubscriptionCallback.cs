/*
 * Callback contract for order-book subscriptions. An image carries summary, bid and ask records.
 * An update adds per-side key updates listing changed entries. A status reports one item with an
 * integer code.
 */
namespace CyvaVio.Eikon.Ipc
{
    public interface IRawOrderBookSubscriptionCallback
    {
        void OnImage(int subscriptionId, RawOrderBookRecord[] summary, RawOrderBookRecord[] bidSideRecords, RawOrderBookRecord[] askSideRecords);
        void OnUpdate(int subscriptionId, RawOrderBookRecord[] summary, RawOrderBookRecord[] bidSideRecords, RawOrderBookKeyUpdate[] addedRemovedBidItems, RawOrderBookRecord[] askSideRecords, RawOrderBookKeyUpdate[] addedRemovedAskItems);
        void OnStatus(int subscriptionId, string item, int statusCode);
    }
}
