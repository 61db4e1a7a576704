using System;
using System.Linq;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.Stubs
{
	/// <summary>
	/// ChainService client instance
	/// </summary>
	public interface IRawChainService
	{
		/// <summary>
		/// Set the listener for this client instance. Must be called before usage of subscription logic. 
		/// </summary>
		RTResult SetClientListener(CyvaVio.Eikon.Ipc.IRawRealtimeServiceCallback serviceCallback);

		/// <summary>
		/// Removes the listener. After that SetClientListener method might be called again.
		/// </summary>
		void RemoveClientListener();

		/// <summary>
		/// Subscribe for a chain record with the specified request parameters
		/// </summary>
		RTSubscriptionResult Subscribe(string chain, string service, OpenMode mode, RawChainRequestMode requestMode, CyvaVio.Eikon.Ipc.IRawChainSubscriptionCallback subscriptionCallback, bool skipHeader);

		/// <summary>
		/// Subscribe for a chain record with the specified Range(s) excluded
		/// </summary>
		RTSubscriptionResult SubscribeWithExcludedRanges(string chain, string service, OpenMode mode, RawChainRequestMode requestMode, Range[] excludedRanges, CyvaVio.Eikon.Ipc.IRawChainSubscriptionCallback subscriptionCallback, bool skipHeader);

		/// <summary>
		///  Unsubscribe from stream
		/// </summary>
		RTResult Unsubscribe(int subscriptionId);

		/// <summary>
		///  Pause stream
		/// </summary>
		RTResult Pause(int subscriptionId);

		/// <summary>
		///  Resume stream
		/// </summary>
		RTResult Resume(int subscriptionId);

		/// <summary>
		///  Check if the stream is paused
		/// </summary>
		bool IsPaused(int subscriptionId);
	}
}
