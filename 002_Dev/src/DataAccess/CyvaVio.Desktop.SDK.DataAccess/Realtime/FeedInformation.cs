using System;
using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    /// This feed information contains the name of the feed (or alias of the feed), state of the feed and
    /// its description.
    /// </summary>
    public class FeedInformation
    {
        private readonly HashSet<string> aliases;
        private readonly string description;
        private readonly string feedName;
        private FeedState currentState;

        /// <summary>
        /// Constructs a new <see cref="FeedInformation"/> with the given specification.
        /// </summary>
        /// <param name="feedName">Feed name of this feed.</param>
        /// <param name="state">Specifies the state of the feed.</param>
        /// <param name="description">Description of the feed.</param>
        public FeedInformation(string feedName, FeedState state, string description)
        {
            this.feedName = feedName;
            currentState = state;
            this.description = description;
            aliases = new HashSet<string>();
        }

        /// <summary>
        /// Constructs a new <see cref="FeedInformation"/> with the given specification.
        /// </summary>
        /// <param name="feedName">Feed name of this feed.</param>
        /// <param name="state">Specifies the state of the feed.</param>
        /// <param name="description">Description of the feed.</param>
        /// <param name="alias">Adds an alias of the feed to the feed information.</param>
        public FeedInformation(string feedName, FeedState state, string description, string alias)
            : this(feedName, state, description)
        {
            if (alias != null) aliases.Add(alias);
        }

        /// <summary>
        /// Constructs a new <see cref="FeedInformation"/> with the given specification.
        /// </summary>
        /// <param name="feedName">Feed name of this feed.</param>
        /// <param name="state">Specifies the state of the feed.</param>
        /// <param name="description">Description of the feed.</param>
        /// <param name="aliases">Adds an alias of the feeds to the feed information.</param>
        public FeedInformation(
            string feedName,
            FeedState state,
            string description,
            IEnumerable<string> aliases)
            : this(feedName, state, description)
        {
            if (aliases != null)
            {
                foreach (var alias in aliases)
                {
                    this.aliases.Add(alias);
                }
            }
        }

        /// <summary>
        /// Gets the description of the feed.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Gets the name of the feed.
        /// </summary>
        public string Name
        {
            get { return feedName; }
        }

        /// <summary>
        /// Gets the aliases of this feed.
        /// </summary>
        public IEnumerable<string> Aliases
        {
            get { return aliases; }
        }

        /// <summary>
        /// Gets the current state of the feed.
        /// </summary>
        public FeedState State
        {
            get { return currentState; }
        }

        protected bool Equals(FeedInformation other)
        {
            return !ReferenceEquals(null, other) && string.Equals(feedName, other.feedName);
        }

        /// <summary>
        /// Overrides the equals to see if an object equals this instance.
        /// </summary>
        /// <param name="obj">The object from which to compare this instance.</param>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((FeedInformation)obj);
        }

        /// <summary>
        /// Gets a hash code based on the feed name.
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            return feedName != null ? feedName.GetHashCode() : 0;
        }

        public static bool operator ==(FeedInformation left, FeedInformation right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(FeedInformation left, FeedInformation right)
        {
            return !object.Equals(left, right);
        }

        internal bool AddAliases(string alias)
        {
            return aliases.Add(alias);
        }

        internal bool ChangeState(FeedState state)
        {
            if (currentState != state)
            {
                currentState = state;
                return true;
            }
            return false;
        }
    }
}
