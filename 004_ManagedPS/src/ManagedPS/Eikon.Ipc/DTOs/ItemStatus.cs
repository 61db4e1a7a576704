/*
 * Public status values for a subscribed item, numbered implicitly from Pending = 0.
 */
namespace CyvaVio.Eikon.Ipc
{
    public enum ItemStatus
    {
        Pending, 
        Ok, 
        Stale, 
        Closed, 
        Info, 
        Delayed, 
        NoPermission, 
        OpenedSubscriptionsLimitExceeded
    }
}
