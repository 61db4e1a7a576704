/*
 * Realtime error that pairs a RealtimeErrorType with a message through the shared Error base.
 */
namespace CyvaVio.Desktop.SDK.DataAccess.Realtime {
    public class RealtimeDataError : Common.Error<RealtimeErrorType> {
        public RealtimeDataError(RealtimeErrorType type, string message) : base(type, message) {}
    }
}
