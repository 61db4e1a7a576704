/*
 * Exposes the raw chain service contract by routing every call through Enqueue from the
 * DeferredService base instead of calling a service directly. Each public method builds a lambda
 * that receives a chain service instance and a client cookie, forwards its own arguments to the
 * same-named method on that instance, and returns the task that Enqueue gives back. The class adds
 * no checks, state or result handling of its own, so any ordering, queuing or failure behaviour
 * comes from the base class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Eikon.Ipc;
using CyvaVio.Eikon.Ipc.Stubs;
using IRawChainService = CyvaVio.Eikon.Ipc.IRawChainService;
using IRawChainSubscriptionCallback = CyvaVio.Eikon.Ipc.Stubs.IRawChainSubscriptionCallback;
using IRawRealtimeServiceCallback = CyvaVio.Eikon.Ipc.Stubs.IRawRealtimeServiceCallback;
using Range = CyvaVio.Eikon.Ipc.Range;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime.Chain.Impl
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal class DeferredRawChainService : DeferredService<IRawChainService>, IRawChainService
    {
        #region IRawChainService

        public Task<RTResult> SetClientListener(IRawRealtimeServiceCallback serviceCallback)
        {
            // Every lambda in this class ignores clientCookie and uses only the chainService
            // instance that Enqueue hands over; the callback object is passed to it unchanged.
            return Enqueue((chainService, clientCookie) => chainService.SetClientListener(serviceCallback));
        }

        public Task<RTResult> SetClientListener(IRawRealtimeServiceCallback serviceCallback, TimeSpan timeout)
        {
            // The timeout overloads give the timeout only to the inner call, not to Enqueue, so
            // any wait before the lambda runs is not bounded by this value.
            return Enqueue((chainService, clientCookie) => chainService.SetClientListener(serviceCallback, timeout));
        }

        public Task RemoveClientListener()
        {
            return Enqueue((chainService, clientCookie) => chainService.RemoveClientListener());
        }

        public Task RemoveClientListener(TimeSpan timeout)
        {
            return Enqueue((chainService, clientCookie) => chainService.RemoveClientListener(timeout));
        }

        public Task<RTSubscriptionResult> Subscribe(
            string chain, string service, OpenMode mode,
            RawChainRequestMode requestMode, IRawChainSubscriptionCallback subscriptionCallback,
            bool skipHeader)
        {
            // The closure captures the parameters, so the inner call gets this call's values even
            // if the lambda runs later; requestMode and skipHeader pass through untouched.
            return Enqueue((chainService, clientCookie) => chainService.Subscribe(chain, service, mode,
                requestMode, subscriptionCallback, skipHeader));
        }

        public Task<RTSubscriptionResult> Subscribe(
            string chain, string service, OpenMode mode,
            RawChainRequestMode requestMode, IRawChainSubscriptionCallback subscriptionCallback,
            bool skipHeader, TimeSpan timeout)
        {
            return Enqueue((chainService, clientCookie) => chainService.Subscribe(chain, service, mode,
                requestMode, subscriptionCallback, skipHeader, timeout));
        }

        public Task<RTSubscriptionResult> SubscribeWithExcludedRanges(
            string chain, string service, OpenMode mode,
            RawChainRequestMode requestMode,
            Range[] excludedRanges, IRawChainSubscriptionCallback subscriptionCallback, bool skipHeader)
        {
            // The excludedRanges array is captured by reference, not copied; if the lambda runs
            // later, the inner service sees any changes the caller makes to the array in between.
            return Enqueue((chainService, clientCookie) => chainService.SubscribeWithExcludedRanges(chain, service, mode,
                requestMode, excludedRanges, subscriptionCallback, skipHeader));
        }

        public Task<RTSubscriptionResult> SubscribeWithExcludedRanges(
            string chain, string service, OpenMode mode,
            RawChainRequestMode requestMode,
            Range[] excludedRanges, IRawChainSubscriptionCallback subscriptionCallback, bool skipHeader, TimeSpan timeout)
        {
            return Enqueue((chainService, clientCookie) => chainService.SubscribeWithExcludedRanges(chain, service, mode,
                requestMode, excludedRanges, subscriptionCallback, skipHeader, timeout));
        }

        /// <summary>
        /// The subscription id is passed through as given; nothing here checks that it came from a
        /// Subscribe result.
        /// </summary>
        public Task<RTResult> Unsubscribe(int subscriptionId)
        {
            return Enqueue((chainService, clientCookie) => chainService.Unsubscribe(subscriptionId));
        }

        public Task<RTResult> Unsubscribe(int subscriptionId, TimeSpan timeout)
        {
            return Enqueue((chainService, clientCookie) => chainService.Unsubscribe(subscriptionId, timeout));
        }

        public Task<RTResult> Pause(int subscriptionId)
        {
            return Enqueue((chainService, clientCookie) => chainService.Pause(subscriptionId));
        }

        public Task<RTResult> Pause(int subscriptionId, TimeSpan timeout)
        {
            return Enqueue((chainService, clientCookie) => chainService.Pause(subscriptionId, timeout));
        }

        public Task<RTResult> Resume(int subscriptionId)
        {
            return Enqueue((chainService, clientCookie) => chainService.Resume(subscriptionId));
        }

        public Task<RTResult> Resume(int subscriptionId, TimeSpan timeout)
        {
            return Enqueue((chainService, clientCookie) => chainService.Resume(subscriptionId, timeout));
        }

        /// <summary>
        /// The bool comes from the inner service when the lambda runs, which need not be the moment
        /// this method was called.
        /// </summary>
        public Task<bool> IsPaused(int subscriptionId)
        {
            return Enqueue((chainService, clientCookie) => chainService.IsPaused(subscriptionId));
        }

        public Task<bool> IsPaused(int subscriptionId, TimeSpan timeout)
        {
            return Enqueue((chainService, clientCookie) => chainService.IsPaused(subscriptionId, timeout));
        }

        #endregion
    }
}
