// The wire protocol of the proxies and stubs (the generated code fixes the method index, the CallId and the DTOs;
// the rest is decided here and in StubBase):
// - Every message is a WireEnvelope {2 MethodIndex, 3 ReplyTo, 4 Payload}, serialized with
//   protobuf-net; Payload is the DTO (IRawX_M_Request / _Response / BaseDTO), serialized with protobuf-net.
// - The method index is the order of AddMethod, the same in a proxy and its stub.
// - A stub listens on the channel "stub/<stub id>" (WireEnvelope.StubChannel). A request is published there.
// - A proxy with at least one two-way method (a slot with a response handler) opens, at its first two-way call, its
//   own reply channel "reply/<guid>" and sends it as ReplyTo with each two-way request. One-way requests carry no
//   ReplyTo. The stub answers on ReplyTo with the same method index; the proxy hands the payload to the slot's
//   response handler, which matches it to the pending call by CallId (unknown CallIds are dropped by the handlers).
// - Callbacks are ordinary calls in the other direction: a callback parameter travels as the id of a stub created on
//   the caller's side, and the other side calls it through a proxy to that id.
// - Lifetime: disposing a proxy sends OnProxyDestroyed(stub id) one-way to the remote remoting stub ("Core" on the
//   server, "ClientCore" on the client), whose IStubManager takes one use from that stub and disposes it at none.
// - Threading: the messages of one channel are handled in order, one at a time, on a dispatch queue of that channel
//   alone (IEikonBus.Subscribe), so a handler may block on another call without stopping the bus. Replies and
//   callbacks travel on different channels, so their relative order is not kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Common.Logging;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace CyvaVio.Eikon.Ipc
{
    /// <summary>
    /// Base of the proxies: sends the requests of one remote interface to the stub <see cref="StubId"/> and hands the
    /// replies to the response handler of their method slot (protocol in the comment at the top of this file).
    /// </summary>
    public abstract class ProxyBase : IDisposable
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        private static int lastCallId;
        private readonly object syncRoot = new object();
        private readonly List<Action<byte[]>> responseHandlers = new List<Action<byte[]>>();
        private readonly string interfaceName;
        private string replyChannel;
        private IDisposable replySubscription;
        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a proxy to the remote stub <paramref name="stubId"/>, which implements <paramref name="interfaceName"/>.
        /// </summary>
        /// <param name="bus">The bus to talk on.</param>
        /// <param name="proxyServices">The remoting services of the remote side; told when this proxy is disposed. May be null.</param>
        /// <param name="stubServices">The local stub registry (an <see cref="ManagedInfra.IStubManager"/>), for the stubs of callback parameters.</param>
        /// <param name="stubId">The id of the remote stub.</param>
        /// <param name="interfaceName">The name of the remote interface.</param>
        protected ProxyBase(IEikonBus bus, Infra.IRemotingServices proxyServices, Infra.Stubs.IRemotingServices stubServices, string stubId, string interfaceName)
        {
            Ensure.ArgumentNotNull(bus, "bus");
            Ensure.ArgumentNotNullOrEmpty(stubId, "stubId");
            Bus = bus;
            ProxyRemoteInfraServices = proxyServices;
            StubLocalInfraServices = stubServices as ManagedInfra.IStubManager;
            StubId = stubId;
            this.interfaceName = interfaceName;
        }

        #endregion

        #region Properties

        /// <summary>The bus this proxy talks on.</summary>
        protected IEikonBus Bus { get; private set; }

        /// <summary>The remoting services of the remote side.</summary>
        protected Infra.IRemotingServices ProxyRemoteInfraServices { get; private set; }

        /// <summary>The local stub registry.</summary>
        protected ManagedInfra.IStubManager StubLocalInfraServices { get; private set; }

        /// <summary>The id of the remote stub.</summary>
        public string StubId { get; private set; }

        #endregion

        #region Protected Methods

        /// <summary>Adds a one-way method slot; its index is the number of slots added before it.</summary>
        protected void AddMethod(string methodName, ProxyStubOptions options)
        {
            AddMethod(methodName, options, null);
        }

        /// <summary>
        /// Adds a method slot; its index is the number of slots added before it. The replies to it are passed to
        /// <paramref name="responseHandler"/>; without handler the method is one-way.
        /// </summary>
        protected void AddMethod(string methodName, ProxyStubOptions options, Action<byte[]> responseHandler)
        {
            lock (syncRoot)
                responseHandlers.Add(responseHandler);
        }

        /// <summary>A new call id, unique in this process.</summary>
        protected uint CreateNewCallId()
        {
            return unchecked((uint)Interlocked.Increment(ref lastCallId));
        }

        /// <summary>Sends <paramref name="dto"/> as a request of method slot <paramref name="methodIndex"/> to the remote stub.</summary>
        /// <exception cref="ObjectDisposedException">The proxy is disposed.</exception>
        protected void PostDto<T>(int methodIndex, T dto)
        {
            var envelope = new WireEnvelope
            {
                MethodIndex = methodIndex,
                ReplyTo = ResponseHandler(methodIndex) != null ? OpenReplyChannel() : null,
                Payload = WireEnvelope.Serialize(dto)
            };
            Ensure.ObjectNotDisposed(this, disposed);
            Bus.Publish(WireEnvelope.StubChannel(StubId), WireEnvelope.Serialize(envelope));
        }

        /// <summary>Deserializes a reply payload.</summary>
        protected T GetDtoFromBytes<T>(byte[] bytes)
        {
            return WireEnvelope.Deserialize<T>(bytes);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Closes the reply channel and tells the remote side that this proxy is gone, so that it may release the stub.
        /// Calls still pending end with their time-out.
        /// </summary>
        public void Dispose()
        {
            IDisposable subscription;
            lock (syncRoot)
            {
                if (disposed)
                    return;
                disposed = true;
                subscription = replySubscription;
                replySubscription = null;
            }
            if (subscription != null)
                subscription.Dispose();
            if (ProxyRemoteInfraServices != null)
                ProxyRemoteInfraServices.OnProxyDestroyed(StubId);
        }

        #endregion

        #region Private Methods

        private Action<byte[]> ResponseHandler(int methodIndex)
        {
            lock (syncRoot)
                return methodIndex >= 0 && methodIndex < responseHandlers.Count ? responseHandlers[methodIndex] : null;
        }

        private string OpenReplyChannel()
        {
            lock (syncRoot)
            {
                Ensure.ObjectNotDisposed(this, disposed);
                if (replySubscription == null)
                {
                    replyChannel = WireEnvelope.NewReplyChannel();
                    replySubscription = Bus.Subscribe(replyChannel, OnReplyReceived);
                }
                return replyChannel;
            }
        }

        private void OnReplyReceived(byte[] message)
        {
            var envelope = WireEnvelope.Deserialize<WireEnvelope>(message);
            var handler = ResponseHandler(envelope.MethodIndex);
            if (handler == null)
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("{0} proxy to {1}: reply for unknown method {2} dropped.", interfaceName, StubId, envelope.MethodIndex));
                return;
            }
            handler(envelope.Payload);
        }

        #endregion
    }
}
