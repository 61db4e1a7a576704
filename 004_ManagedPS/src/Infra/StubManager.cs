using System.Collections.Generic;
using System.Globalization;
using Common.Logging;
using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Eikon.Ipc.ManagedInfra
{
    /// <summary>
    /// The thread-safe <see cref="IStubManager"/> of a process (one per side: the SDK registers it as a singleton, a
    /// server creates one and hands it to its stubs and to its "Core" remoting stub).
    /// </summary>
    public class StubManager : IStubManager
    {
        #region Nested Types

        private sealed class Entry
        {
            internal StubBase Stub;
            internal bool IsRoot;
            internal int UsageCount;
        }

        #endregion

        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();
        private readonly object syncRoot = new object();
        private readonly Dictionary<string, Entry> stubs = new Dictionary<string, Entry>();

        #endregion

        #region IStubManager

        /// <inheritdoc />
        public void RegisterStub(StubBase stub, bool isRoot)
        {
            Ensure.ArgumentNotNull(stub, "stub");
            lock (syncRoot)
                stubs[stub.StubId] = new Entry { Stub = stub, IsRoot = isRoot, UsageCount = 1 };
        }

        /// <inheritdoc />
        public void UnregisterStub(StubBase stub)
        {
            Ensure.ArgumentNotNull(stub, "stub");
            lock (syncRoot)
            {
                Entry entry;
                if (stubs.TryGetValue(stub.StubId, out entry) && entry.Stub == stub)
                    stubs.Remove(stub.StubId);
            }
        }

        /// <inheritdoc />
        public void IncrementStubUsageCount(string stubId)
        {
            lock (syncRoot)
            {
                Entry entry;
                if (stubId != null && stubs.TryGetValue(stubId, out entry))
                {
                    entry.UsageCount++;
                    return;
                }
            }
            Logger.Warn(CultureInfo.InvariantCulture, m => m("No stub {0} to count a use of.", stubId));
        }

        /// <inheritdoc />
        public int GetStubUsageCount(string stubId)
        {
            lock (syncRoot)
            {
                Entry entry;
                return stubId != null && stubs.TryGetValue(stubId, out entry) ? entry.UsageCount : 0;
            }
        }

        /// <summary>
        /// Takes one use away from stub <paramref name="proxyStubID"/> and disposes it at none. Root stubs and unknown
        /// ids (another process's stubs: the remoting channels are shared) are left alone.
        /// </summary>
        public void OnProxyDestroyed(string proxyStubID)
        {
            StubBase released = null;
            lock (syncRoot)
            {
                Entry entry;
                if (proxyStubID == null || !stubs.TryGetValue(proxyStubID, out entry) || entry.IsRoot)
                    return;
                if (--entry.UsageCount <= 0)
                {
                    stubs.Remove(proxyStubID);
                    released = entry.Stub;
                }
            }
            if (released != null)
            {
                Logger.Debug(CultureInfo.InvariantCulture, m => m("Releasing stub {0}: no proxy left.", proxyStubID));
                released.Dispose();
            }
        }

        #endregion
    }
}
