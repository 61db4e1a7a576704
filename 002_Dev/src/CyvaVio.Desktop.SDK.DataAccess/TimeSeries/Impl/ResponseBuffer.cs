/*
 * Abstract contract for collecting records and handing them to callbacks registered per record
 * type. Each callback receives a DataResponse wrapping a sequence of TRecord, and subclasses
 * define Flush.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    using System;
    using System.Collections.Generic;

    internal abstract class ResponseBuffer
    {
        public abstract void AddResponseCallback<TRecord>(Action<DataResponse<IEnumerable<TRecord>>> callback);

        public abstract bool RemoveResponseCallback<TRecord>(Action<DataResponse<IEnumerable<TRecord>>> callback);

        public abstract void AppendRecords<TRecord>(IEnumerable<TRecord> records);

        public abstract void Flush();
    }
}
