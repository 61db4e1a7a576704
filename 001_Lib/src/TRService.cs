using System;
using System.Globalization;
using System.Text;
using System.Threading;
using Common.Logging;
using CyvaVio.Udap.Ipc.Managed.Common;
using Dex2;

namespace EikonConnect.Properties
{
    /// <summary>
    /// Instrument names through the Dex2 manager of the desktop data API.
    /// </summary>
    public class TRService
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private static readonly TimeSpan DataTimeout = TimeSpan.FromSeconds(30);

        /// <summary>The field holding an instrument's name.</summary>
        private const string NameField = "TR.CommonName";

        #endregion

        #region Methods

        /// <summary>
        /// The names of instruments, one line per code, in the order of the codes.
        /// </summary>
        /// <param name="eikonApi">The connected desktop data API object.</param>
        /// <param name="codes">The codes (RICs).</param>
        /// <returns>The names joined by "\n"; empty if the request failed.</returns>
        /// <exception cref="TimeoutException">No data came in time.</exception>
        public string getRICName(EikonDesktopDataAPI.EikonDesktopDataAPI eikonApi, object[] codes)
        {
            Ensure.ArgumentNotNull(eikonApi, "eikonApi");
            Ensure.ArgumentNotNull(codes, "codes");

            Dex2Mgr manager = (Dex2Mgr)eikonApi.CreateDex2Mgr();
            int cookie = manager.Initialize(DEX2_MetadataCaller.DE_MC_ADC_POWERLINK);
            RData request = manager.CreateRData(cookie);
            request.InstrumentIDList = codes;
            request.FieldList = new object[] { NameField };

            DEX2_DataStatus status = DEX2_DataStatus.DE_DS_NULL_TIMEOUT;
            object error = null;
            ManualResetEventSlim updated = new ManualResetEventSlim(false);
            _IRDataEvents_OnUpdateEventHandler handler = (dataStatus, dataError) =>
            {
                status = dataStatus;
                error = dataError;
                updated.Set();
            };

            request.OnUpdate += handler;
            request.Subscribe(false);
            bool isUpdated = updated.Wait(DataTimeout);
            request.OnUpdate -= handler;

            if (!isUpdated)
                throw new TimeoutException(string.Format(CultureInfo.InvariantCulture, "The names of {0} instruments did not come within {1}.", codes.Length, DataTimeout));

            if (status != DEX2_DataStatus.DE_DS_FULL && status != DEX2_DataStatus.DE_DS_PARTIAL)
            {
                Logger.ErrorFormat("The names of the instruments could not be read: {0} {1}", status, error);
                return string.Empty;
            }

            object[,] data = (object[,])request.Data;
            StringBuilder names = new StringBuilder();
            for (int row = data.GetLowerBound(0); row <= data.GetUpperBound(0); row++)
                names.Append(Convert.ToString(data[row, data.GetLowerBound(1)], CultureInfo.InvariantCulture)).Append('\n');
            return names.ToString();
        }

        #endregion
    }
}
