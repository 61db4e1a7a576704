using System;
using System.Collections.ObjectModel;
using CyvaVio.Desktop.SDK.DataAccess.Common;

namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Chain service interface.
    /// </summary>
    public interface IChainService : IService
    {
        /// <summary>
        ///     Set up a subscription to a Realtime chain.
        /// </summary>
        /// <param name="ric">Chain related RIC</param>
        /// <returns> The <see cref="IChainSubscriptionSetup" />. </returns>
        IChainSubscriptionSetup SetupChainSubscription(string ric);

        /// <summary>
        ///     Set up a subscription to a Realtime chain.
        /// </summary>
        /// <returns> The <see cref="IChainSubscriptionSetup" />. </returns>
        IChainSubscriptionSetup SetupChainSubscription();

        /// <summary>
        ///     Gets the constituents of a chain.
        /// </summary>
        /// <param name="ric"> Chain related RIC </param>
        /// <param name="constituentsCallback">
        ///     Executed when the service has returned chain constituents.
        ///     The first argument <see cref="ReadOnlyCollection{T}" />where3 T type is <see cref="string" />
        ///     is a collection of RICs.
        /// </param>
        /// <param name="errorCallback"> Executed when some error occured, if proveded</param>
        /// <returns> The <see cref="IChainRequest" />. </returns>
        IChainRequest GetChain(string ric, Action<ReadOnlyCollection<string>> constituentsCallback,
            Action<ChainError> errorCallback = null);

        /// <summary>
        ///     Gets the constituents of a Realtime chain.
        /// </summary>
        /// <param name="ric"> Chain related RIC </param>
        /// <param name="feed">
        ///     From which  host the data should be sent. Exsisting feed types is described by   <see cref="ReferenceData.FeedName" />.
        /// </param>
        /// <param name="constituentsCallback">
        ///     Executed once some constituents are available.
        ///     The first argument <see cref="ReadOnlyCollection{T}" />where3 T type is <see cref="string" />
        ///     is a collection of RICs.
        /// </param>
        /// <param name="errorCallback"> Executed when some error occured, if proveded</param>
        /// <returns> The <see cref="IChainRequest" />. </returns>
        IChainRequest GetChain(string ric, string feed, Action<ReadOnlyCollection<string>> constituentsCallback,
            Action<ChainError> errorCallback = null);

        /// <summary>
        ///     Gets the constituents of a Realtime chain.
        /// </summary>
        /// <param name="ric"> Chain related RIC </param>
        /// <param name="feed">
        ///     From which  host the data should be sent. Exsisting feed types is described by <see cref="ReferenceData.FeedName" />.
        /// </param>
        /// <param name="includeHeader"> Indicates if a header is required. </param>
        /// <param name="constituentsCallback">
        ///     Executed when some constituents are available.
        ///     The first argument <see cref="ReadOnlyCollection{T}" />where3 T type is <see cref="string" />
        ///     is a collection of RICs.
        /// </param>
        /// <param name="errorCallback"> Executed when some error occured, if proveded</param>
        /// <returns> The <see cref="IChainRequest" />. </returns>
        IChainRequest GetChain(string ric, string feed, bool includeHeader,
            Action<ReadOnlyCollection<string>> constituentsCallback, Action<ChainError> errorCallback = null);

        /// <summary>
        ///     Gets the constituents of a chain.
        /// </summary>
        /// <param name="ric"> Chain related RIC </param>
        /// <param name="includeHeader"> Indicates if a header is required. </param>
        /// <param name="constituentsCallback">
        ///     Executed when service has returned some constituents.
        ///     The first argument <see cref="ReadOnlyCollection{T}" />where3 T type is <see cref="string" />
        ///     is a collection of RICs.
        /// </param>
        /// <param name="errorCallback"> Executed when some error occured, if proveded</param>
        /// <returns> The <see cref="IChainRequest" />. </returns>
        IChainRequest GetChain(string ric, bool includeHeader,
            Action<ReadOnlyCollection<string>> constituentsCallback, Action<ChainError> errorCallback = null);
    }
}
