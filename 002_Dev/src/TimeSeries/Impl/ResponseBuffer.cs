using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CyvaVio.Udap.Ipc.Managed.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.TimeSeries.Impl
{
    /// <summary>
    /// Default buffer implementation for responses of <see cref="ITimeSeriesAccess"/> requests.
    /// </summary>
    /// <typeparam name="TRecord">Type of records.</typeparam>
    internal class ResponseBuffer<TRecord> : ResponseBuffer
    {
        /// <summary>
        /// Collection of buffered records.
        /// </summary>
        private readonly List<TRecord> buffer = new List<TRecord>();

        /// <summary>
        /// Callback methods to invoke when flushing this buffer.
        /// </summary>
        private readonly ICollection<Action<DataResponse<IEnumerable<TRecord>>>> callbacks = new Collection<Action<DataResponse<IEnumerable<TRecord>>>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseBuffer{TRecord}"/> class.
        /// </summary>
        /// <param name="callback">Callback method to invoke when flushing this buffer.</param>
        public ResponseBuffer(Action<DataResponse<IEnumerable<TRecord>>> callback)
        {
            // The constructor callback is added first, so Flush invokes it before any added
            // callback for as long as it stays registered.
            Ensure.ArgumentNotNull(callback, "callback");
            this.callbacks.Add(callback);
        }

        /// <summary>
        /// Adds the specified callback for this response.
        /// </summary>
        public override void AddResponseCallback<TRecord1>(Action<DataResponse<IEnumerable<TRecord1>>> callback)
        {
            Ensure.ArgumentNotNull(callback, "callback");
            // The cast succeeds only when TRecord1 is TRecord; otherwise InvalidCastException is
            // thrown and nothing is added. Adding the same delegate twice makes Flush invoke it
            // twice.
            this.callbacks.Add((Action<DataResponse<IEnumerable<TRecord>>>)((Delegate)callback));
        }

        /// <summary>
        /// Removes the specified callback for this response.
        /// </summary>
        public override bool RemoveResponseCallback<TRecord1>(Action<DataResponse<IEnumerable<TRecord1>>> callback)
        {
            Ensure.ArgumentNotNull(callback, "callback");
            // Delegates compare equal by target and method, so an equal delegate matches, and only
            // its first occurrence is removed.
            return this.callbacks.Remove((Action<DataResponse<IEnumerable<TRecord>>>)((Delegate)callback));
        }

        /// <summary>
        /// Appends the record to this buffer.
        /// </summary>
        /// <param name="records">Record to append.</param>
        public override void AppendRecords<TRecord1>(IEnumerable<TRecord1> records)
        {
            Ensure.ArgumentNotNull(records, "records");
            // The cast succeeds only if the sequence also implements IEnumerable<TRecord>;
            // otherwise InvalidCastException is thrown.
            this.buffer.AddRange((IEnumerable<TRecord>)records);
        }

        /// <summary>
        /// Flushes the data in this buffer to the subscribers.
        /// </summary>
        public override void Flush()
        {
            // The buffer is not cleared, so each Flush delivers every record appended so far.
            // Adding or removing a callback from inside a callback throws
            // InvalidOperationException from the enumerator.
            foreach (var callback in this.callbacks)
            {
                callback.Invoke(new DataResponse<IEnumerable<TRecord>>(this.buffer));
            }
        }
    }

} 
