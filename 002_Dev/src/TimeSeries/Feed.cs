/*
 * Immutable value for a data feed: an id, a display name, a boolean state and a set of flags. It
 * can be built from an IPC feed record, whose SourceId becomes the id and whose raw flags are
 * converted. Equality, hashing and both operators use the id alone.
 */
using System.Diagnostics;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Extensions;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    /// <summary>
    /// The debugger shows the name and state, although identity rests on the id.
    /// </summary>
    [DebuggerDisplay("{Name} : {State}")]
    public struct Feed
    {
        private readonly FeedFlags flags;
        private readonly string id;
        private readonly string name;
        private readonly bool state;

        public Feed(string id, string name, bool state, FeedFlags flags)
        {
            this.id = id;
            this.name = name;
            this.state = state;
            this.flags = flags;
        }

        /// <summary>
        /// The record's SourceId becomes Id, and its FeedFlags are converted to the FeedFlags type
        /// by an extension method.
        /// </summary>
        internal Feed(TSFeedRecord record)
            : this(record.SourceId, record.Name, record.State, record.FeedFlags.ToFeedFlags())
        {
        }

        public FeedFlags Flags
        {
            get
            {
                return flags;
            }
        }

        public string Id
        {
            get
            {
                return id;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public bool State
        {
            get
            {
                return state;
            }
        }

        public static bool operator !=(Feed left, Feed right)
        {
            return !left.Equals(right);
        }

        public static bool operator ==(Feed left, Feed right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// The comparison is ordinal on the id only. Name, state and flags are ignored, so one feed
        /// read before and after a state change compares equal.
        /// </summary>
        public bool Equals(Feed other)
        {
            return string.Equals(id, other.id);
        }

        /// <summary>
        /// Only a boxed Feed can match. Null and other types return false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            return obj is Feed && Equals((Feed) obj);
        }

        /// <summary>
        /// The hash uses the id only, so it stays consistent with Equals. A null id, as in
        /// default(Feed), gives 0.
        /// </summary>
        public override int GetHashCode()
        {
            return id != null
                       ? id.GetHashCode()
                       : 0;
        }
    }
}
