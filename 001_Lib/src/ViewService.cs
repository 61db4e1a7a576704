using System.Collections.Generic;
using System.Linq;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries;

namespace EikonConnect.Properties
{
    /// <summary>
    /// The views of a time series, through the DataAccess SDK.
    /// </summary>
    public class ViewService
    {
        #region Constants

        private const string FieldSeparator = "!|%";
        private const string RecordSeparator = "%|!";

        #endregion

        #region Methods

        /// <summary>
        /// The views of the series of an instrument, one record per view: name, short description, long description
        /// (fields separated by "!|%", records by "%|!").
        /// </summary>
        /// <param name="ric">The instrument.</param>
        /// <returns>The views; empty when it has none.</returns>
        public string GetSeriesView(string ric)
        {
            return DataServicesRunner.Run((services, done, fail) =>
                services.TimeSeries.GetViewList(
                    ric,
                    views => done(Format(views)),
                    error => fail(string.Format("The views of {0} could not be read: {1} {2}", ric, error.Type, error.Message))));
        }

        private static string Format(IEnumerable<View> views)
        {
            return string.Join(RecordSeparator, views.Select(v => string.Join(FieldSeparator, v.Name, v.ShortDescription, v.LongDescription)));
        }

        #endregion
    }
}
