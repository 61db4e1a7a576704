// The stub side of the wire protocol described at the top of ProxyBase.cs:
// - A stub listens on "stub/<stub id>" from its constructor on (requests that arrive before the derived constructor
//   has added their slot are dropped with a warning), and registers in the local IStubManager with one use.
// - A request is handed to the handler of its method slot (the order of AddMethod) on the stub's dispatch queue,
//   one at a time, in order. The ReplyTo of the request is kept for the calling thread while the handler runs:
//   the generated handlers reply synchronously with PostDto, which publishes the reply there with the same method
//   index. A handler that throws (ThrowIfDisposed is outside the generated try) is logged; the next request goes on.
// - Dispose leaves the channel and the IStubManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using Common.Logging;
using CyvaVio.Udap.Ipc.Managed.Common;
using CyvaVio.Udap.Ipc.Managed.Common.BusAdapter;

namespace CyvaVio.Eikon.Ipc
{
    /// <summary>
    /// Base of the stubs: receives the requests for stub <see cref="StubId"/>, hands each to the handler of its method
    /// slot and sends the replies back to the calling proxy.
    /// </summary>
    public abstract class StubBase : IDisposable
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        [ThreadStatic]
        private static string currentReplyTo;

        private readonly object syncRoot = new object();
        private readonly List<Action<byte[]>> requestHandlers = new List<Action<byte[]>>();
        private readonly string interfaceName;
        private IDisposable subscription;
        private volatile bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the stub <paramref name="stubId"/> of <paramref name="interfaceName"/>: it starts listening and
        /// registers in <paramref name="stubServices"/> when that is an <see cref="ManagedInfra.IStubManager"/>.
        /// </summary>
        /// <param name="bus">The bus to listen on.</param>
        /// <param name="remoteCoreProxy">The remoting services of the remote side, for the proxies of callback parameters.</param>
        /// <param name="stubServices">The local stub registry.</param>
        /// <param name="stubId">The id of this stub, unique on the bus (or a well-known service id).</param>
        /// <param name="interfaceName">The name of the served interface.</param>
        /// <param name="isRoot">true for a well-known service that usage counting never releases.</param>
        protected StubBase(IEikonBus bus, Infra.IRemotingServices remoteCoreProxy, Infra.Stubs.IRemotingServices stubServices, string stubId, string interfaceName, bool isRoot)
        {
            Ensure.ArgumentNotNull(bus, "bus");
            Ensure.ArgumentNotNullOrEmpty(stubId, "stubId");
            Bus = bus;
            ProxyRemoteInfraServices = remoteCoreProxy;
            StubLocalInfraServices = stubServices as ManagedInfra.IStubManager;
            StubId = stubId;
            this.interfaceName = interfaceName;
            subscription = bus.Subscribe(WireEnvelope.StubChannel(stubId), OnRequestReceived);
            if (StubLocalInfraServices != null)
                StubLocalInfraServices.RegisterStub(this, isRoot);
        }

        #endregion

        #region Properties

        /// <summary>The bus this stub listens on.</summary>
        protected IEikonBus Bus { get; private set; }

        /// <summary>The remoting services of the remote side.</summary>
        protected Infra.IRemotingServices ProxyRemoteInfraServices { get; private set; }

        /// <summary>The local stub registry.</summary>
        protected ManagedInfra.IStubManager StubLocalInfraServices { get; private set; }

        /// <summary>The id of this stub.</summary>
        public string StubId { get; private set; }

        #endregion

        #region Protected Methods

        /// <summary>Adds a method slot served by <paramref name="requestHandler"/>; its index is the number of slots added before it.</summary>
        protected void AddMethod(string methodName, ProxyStubOptions options, Action<byte[]> requestHandler)
        {
            lock (syncRoot)
                requestHandlers.Add(requestHandler);
        }

        /// <summary>Sends <paramref name="dto"/> as the reply of method slot <paramref name="methodIndex"/> to the caller of the request being handled.</summary>
        /// <exception cref="InvalidOperationException">No request with a reply channel is being handled on this thread.</exception>
        protected void PostDto<T>(int methodIndex, T dto)
        {
            var replyTo = currentReplyTo;
            if (replyTo == null)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Stub {0}: no caller to reply to.", StubId));
            var envelope = new WireEnvelope { MethodIndex = methodIndex, Payload = WireEnvelope.Serialize(dto) };
            Bus.Publish(replyTo, WireEnvelope.Serialize(envelope));
        }

        /// <summary>Deserializes a request payload.</summary>
        protected T GetDtoFromBytes<T>(byte[] bytes)
        {
            return WireEnvelope.Deserialize<T>(bytes);
        }

        /// <summary>Throws <see cref="ObjectDisposedException"/> once the stub is disposed.</summary>
        protected void ThrowIfDisposed()
        {
            Ensure.ObjectNotDisposed(this, disposed);
        }

        /// <summary>A new stub id for <paramref name="interfaceName"/>, unique on the bus.</summary>
        protected static string GenerateUniqueStubId(string interfaceName)
        {
            return interfaceName + "_" + Guid.NewGuid().ToString("N");
        }

        #endregion

        #region IDisposable

        /// <summary>Stops listening and leaves the stub registry.</summary>
        protected virtual void Dispose(bool disposing)
        {
            IDisposable listening;
            lock (syncRoot)
            {
                if (disposed)
                    return;
                disposed = true;
                listening = subscription;
                subscription = null;
            }
            if (listening != null)
                listening.Dispose();
            if (StubLocalInfraServices != null)
                StubLocalInfraServices.UnregisterStub(this);
        }

        /// <summary>Stops listening and leaves the stub registry.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private Methods

        private void OnRequestReceived(byte[] message)
        {
            var envelope = WireEnvelope.Deserialize<WireEnvelope>(message);
            Action<byte[]> handler;
            lock (syncRoot)
                handler = envelope.MethodIndex >= 0 && envelope.MethodIndex < requestHandlers.Count ? requestHandlers[envelope.MethodIndex] : null;
            if (handler == null)
            {
                Logger.Warn(CultureInfo.InvariantCulture, m => m("{0} stub {1}: request for unknown method {2} dropped.", interfaceName, StubId, envelope.MethodIndex));
                return;
            }
            var previousReplyTo = currentReplyTo;
            currentReplyTo = envelope.ReplyTo;
            try
            {
                handler(envelope.Payload);
            }
            catch (Exception ex)
            {
                Logger.Error(CultureInfo.InvariantCulture, m => m("{0} stub {1}: request {2} failed.", interfaceName, StubId, envelope.MethodIndex), ex);
            }
            finally
            {
                currentReplyTo = previousReplyTo;
            }
        }

        #endregion
    }
}
