namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    ///     Interface for realtime single data request -  data is returned only once 
    /// </summary>
    public interface IRealtimeSingleDataRequest : IRealtimeSingleDataProperties
    {
        /// <summary>
        ///     Cancels the data request.
        /// </summary>
        /// <returns> The <see cref="IRealtimeSingleDataRequest" />. </returns>
        IRealtimeSingleDataRequest Cancel();
    }
}
