using System;
using System.Collections.Generic;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Realtime data subscription interface.
    /// </summary>
    public interface IRealtimeDataSubscription : IDisposable
    {
        /// <summary>
        ///     Gets the feed.
        /// </summary>
        /// <returns> The <see cref="string" />. </returns>
        string Feed { get; }

        /// <summary>
        ///     Gets the fields.
        /// </summary>
        IEnumerable<string> Fields { get; }

        /// <summary>
        ///     Gets a value indicating wether all fields are subscribed to.
        /// </summary>
        bool IsAllFields { get; }

        /// <summary>
        ///     Gets a value indicating wether the subscription is running.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        ///     Gets the RICs.
        /// </summary>
        /// <returns> The <see cref="IEnumerable{String}" />. </returns>
        IEnumerable<string> Rics { get; }

        /// <summary>
        ///     Gets get or set the time and date display mode. See <see cref="TimeAndDateMode" />.
        ///     Eg. Default one is TODATE 0 GMT minus one minute timestamp. If TIMACT =1, DATACT must be 0. See <see cref="TimeAndDateMode" />.
        /// </summary>
        /// <returns> The <see cref="TimeAndDateMode" />. </returns>
        TimeAndDateMode TimeAndDateMode { get; }

        /// <summary>
        /// Adds to the field collection.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription AddField(string field);
        /// <summary>
        /// Adds the fields to the field collection.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription AddFields(IEnumerable<string> fields);
        /// <summary>
        /// Adds the fields to the field collection.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="additionalFields">The additional fields.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription AddFields(string field, params string[] additionalFields);
        /// <summary>
        /// Adds the specified RIC to the RIC collection.
        /// </summary>
        /// <param name="ric">The RIC.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription AddRic(string ric);
        /// <summary>
        /// Adds the specified RICS to the RIC collection.
        /// </summary>
        /// <param name="rics">The collection of RICs.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription AddRics(IEnumerable<string> rics);
        /// <summary>
        /// Adds the specified RICS to the RIC collection.
        /// </summary>
        /// <param name="ric">The RIC.</param>
        /// <param name="additionalRics">The Additional RICs.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription AddRics(string ric, params string[] additionalRics);

        /// <summary>
        /// Removes a specified field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription RemoveField(string field);
        /// <summary>
        /// Removes the specified fields.
        /// </summary>
        /// <param name="fields">The collection of fields.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription RemoveFields(IEnumerable<string> fields);
        /// <summary>
        /// Removes the specified fields.
        /// </summary>
        /// <param name="field">The fields.</param>
        /// <param name="additionalFields">The additional fields.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription RemoveFields(string field, params string[] additionalFields);
        /// <summary>
        /// Removes the specified Ric.
        /// </summary>
        /// <param name="ric">The Ric.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription RemoveRic(string ric);
        /// <summary>
        /// Removes the specified RICS.
        /// </summary>
        /// <param name="rics">The Collection of Rics.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription RemoveRics(IEnumerable<string> rics);
        /// <summary>
        /// Removes the specified RICS.
        /// </summary>
        /// <param name="ric">The collection of RICS.</param>
        /// <param name="additionalRics">The list of aditional RICS.</param>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription RemoveRics(string ric, params string[] additionalRics);

        /// <summary>
        /// Starts the current subscription.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription Start();

        /// <summary>
        /// Stops the current subscription.
        /// </summary>
        /// <returns> The <see cref="IRealtimeDataSubscription" />. </returns>
        IRealtimeDataSubscription Stop();
    }
}
