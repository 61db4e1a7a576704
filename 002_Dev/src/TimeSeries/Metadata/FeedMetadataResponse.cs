using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    /// <summary>
    /// Default <see cref="IFeedMetadataResponse"/> response data class.
    /// </summary>
    internal class FeedMetadataResponse : IFeedMetadataResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeedMetadataResponse"/> class.
        /// </summary>
        public FeedMetadataResponse()
        {
            // Every collection starts empty rather than null, so readers can enumerate any of them
            // before a value is assigned.
            this.Currencies = new Collection<Currency>();
            this.Exchanges = new Collection<Exchange>();
            this.Timezones = new Collection<Timezone>();
            this.Units = new Collection<Unit>();
        }
        #region IFeedMetadataResponse Members

        /// <summary>
        /// Gets or sets the collection of currencies.
        /// </summary>
        /// <value>The collection of currencies.</value>
        public IEnumerable<Currency> Currencies
        {
            // This setter and the other three accept any sequence without a null check, so
            // assigning null replaces the empty default.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of exchanges.
        /// </summary>
        /// <value>The collection of exchanges.</value>
        public IEnumerable<Exchange> Exchanges
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of timezones.
        /// </summary>
        /// <value>The collection of timezones.</value>
        public IEnumerable<Timezone> Timezones
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of units.
        /// </summary>
        /// <value>The collection of units.</value>
        public IEnumerable<Unit> Units
        {
            get;
            set;
        }

        #endregion
    }
}
