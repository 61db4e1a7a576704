/*
 * Declares the internal side of the time series service, which adds a client cookie, a raw proxy
 * and a callback manager to the public data interface.
 */
using CyvaVio.Desktop.SDK.DataAccess.Common;
using CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl;
using CyvaVio.Eikon.Ipc;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries
{
    interface IInternalTimeSeriesService : ITimeSeriesDataService, IInternalService
    {
        string ClientCookie { get; }

        IRawTimeSeriesService Proxy { get; }

        ServiceCallbackManager ServiceCallbackManager { get; }
    }
}
