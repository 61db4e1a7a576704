using System.Collections.Generic;
using System.Linq;
using CyvaVio.Desktop.SDK.DataAccess.ReferenceData;
using System.Threading;

namespace CyvaVio.Desktop.SDK.DataAccess.ReferenceData
{
    /// <summary>
    /// Represents a data table request.
    /// </summary>
    internal class DataTableRequest : IDataTableRequest
    {
        /// <summary>
        /// The list of instruments
        /// </summary>
        private readonly IEnumerable<string> instruments;

        /// <summary>
        /// The list of fields
        /// </summary>
        private readonly IEnumerable<string> fields;

        /// <summary>
        /// The <see cref="CancellationTokenSource"/>
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// The normalized boolean
        /// </summary>
        private readonly bool isNormalized;

        /// <summary>
        /// The  <see cref="IDataTableInterval"/>
        /// </summary>
        private readonly IDataTableInterval interval;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTableRequest" /> class. 
        /// </summary>
        /// <param name="instruments">The instruments list</param>
        /// <param name="fields">The fields list</param>
        /// <param name="interval">The <see cref="IDataTableInterval"/></param>
        /// <param name="cancellationTokenSource">The <see cref="CancellationTokenSource"/></param>
        /// <param name="isNormalized">True if it is normalized</param>
        public DataTableRequest(IEnumerable<string> instruments, IEnumerable<string> fields, IDataTableInterval interval, CancellationTokenSource cancellationTokenSource, bool isNormalized = true)
        {
            this.instruments = instruments != null ? instruments.ToList() : new List<string>();
            this.fields = fields != null ? fields.ToList() : new List<string>();
            this.cancellationTokenSource = cancellationTokenSource;
            this.isNormalized = isNormalized;
            this.interval = interval;
        }
        
        /// <summary>
        /// Cancellation
        /// </summary>
        public void Cancel()
        {
            if (this.cancellationTokenSource != null)
                this.cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Gets the instruments
        /// </summary>
        public IEnumerable<string> Instruments
        {
            get { return this.instruments; }
        }

        /// <summary>
        /// Gets the fields
        /// </summary>
        public IEnumerable<string> Fields
        {
            get { return this.fields; }
        }

        /// <summary>
        /// Gets the normalized boolean
        /// </summary>
        public bool IsNormalized
        {
            get { return this.isNormalized; }
        }

        /// <summary>
        /// Gets the <see cref="IDataTableInterval"/>
        /// </summary>
        public IDataTableInterval Interval
        {
            get { return this.interval; }
        }
    }
}
