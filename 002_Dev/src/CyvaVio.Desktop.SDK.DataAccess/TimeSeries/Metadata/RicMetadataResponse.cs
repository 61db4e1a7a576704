using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Metadata
{
    /// <summary>
    /// Default <see cref="IRicMetadataResponse"/> response data class.
    /// </summary>
    internal class RicMetadataResponse : IRicMetadataResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RicMetadataResponse"/> class.
        /// </summary>
        public RicMetadataResponse()
        {
            this.TradingSessions = new Collection<TradingSession>();
            this.CommonMetadata = new Collection<CommonMetadata>();
            this.EconomicData = new Collection<EconomicData>();
            this.ConversionFactors = new Collection<ConversionFactor>();
            this.Holidays = new Collection<Holiday>();
        }

        #region IRicMetadataResponse Members

        /// <summary>Gets or sets the trading sessions.</summary>
        public IEnumerable<TradingSession> TradingSessions { get; set; }

        /// <summary>Gets or sets the common metadata.</summary>
        public IEnumerable<CommonMetadata> CommonMetadata { get; set; }

        /// <summary>Gets or sets the economic data.</summary>
        public IEnumerable<EconomicData> EconomicData { get; set; }

        /// <summary>Gets or sets the conversion factors.</summary>
        public IEnumerable<ConversionFactor> ConversionFactors { get; set; }

        /// <summary>Gets or sets the holidays.</summary>
        public IEnumerable<Holiday> Holidays { get; set; }

        #endregion
    }
}
