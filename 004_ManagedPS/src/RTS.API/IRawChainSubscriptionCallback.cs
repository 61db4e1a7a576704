/*
 * Receives a chain subscription's completion, update record batches, status codes and errors, each
 * keyed by subscription id.
 */
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.Stubs
{
	public interface IRawChainSubscriptionCallback
	{
		void OnComplete(int subscriptionId);
		void OnUpdate(int subscriptionId, RawChainUpdateRecord[] chainUpdateRecords);
		void OnStatus(int subscriptionId, int statusCode);
		void OnError(int subscriptionId, ChainError error, string errorText);
	}
}
