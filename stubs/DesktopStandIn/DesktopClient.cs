// STAND-IN for the desktop application's per-client state: one connected SDK client (its cookie, its callbacks and
// its own realtime and chain services).
using System;

namespace DesktopStandIn
{
    /// <summary>
    /// A client of the stand-in, known by its cookie.
    /// </summary>
    public sealed class DesktopClient : IDisposable
    {
        #region Fields

        private readonly object sync = new object();
        private RealtimeService realtime;
        private ChainService chain;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the client state.
        /// </summary>
        /// <param name="cookie">The client cookie.</param>
        /// <param name="isRegistered">True when the client came through AddClient.</param>
        public DesktopClient(string cookie, bool isRegistered)
        {
            Cookie = cookie;
            IsRegistered = isRegistered;
        }

        #endregion

        #region Properties

        /// <summary>The client cookie.</summary>
        public string Cookie { get; private set; }

        /// <summary>True when the client came through AddClient (false for a cookie only seen by the data service).</summary>
        public bool IsRegistered { get; private set; }

        /// <summary>The HTTP listener given to SetHttpRequestListener, or null.</summary>
        public CyvaVio.Eikon.Ipc.IRawHttpRequestCallback HttpCallback { get; set; }

        /// <summary>The client's realtime service (created on first use).</summary>
        public RealtimeService Realtime
        {
            get { lock (sync) return realtime ?? (realtime = new RealtimeService(Cookie)); }
        }

        /// <summary>The client's chain service (created on first use).</summary>
        public ChainService Chain
        {
            get { lock (sync) return chain ?? (chain = new ChainService(Cookie)); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Drops the client's subscriptions.
        /// </summary>
        public void Dispose()
        {
            lock (sync)
            {
                if (realtime != null)
                    realtime.Dispose();
                if (chain != null)
                    chain.Dispose();
            }
        }

        #endregion
    }
}
