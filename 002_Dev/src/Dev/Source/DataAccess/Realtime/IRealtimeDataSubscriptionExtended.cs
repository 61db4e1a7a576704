namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Realtime data subscription that can send generic messages.
    /// </summary>
    internal interface IRealtimeDataSubscriptionExtended : IRealtimeDataSubscription
    {
        /// <summary>
        ///     Sends a generic message.
        /// </summary>
        /// <param name="messageName"> The message name. </param>
        /// <param name="content"> The message content. </param>
        void SendGenericMessage(string messageName, string content);
    }
}
