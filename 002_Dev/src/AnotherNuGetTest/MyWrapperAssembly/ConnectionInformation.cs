/*
 * Holds a connection state and its message, both set once in the constructor and only read
 * afterwards through the two IConnectionInformation properties.
 */
namespace CyvaVio.Desktop.SDK.DataAccess
{
    internal class ConnectionInformation : IConnectionInformation
    {
        private readonly string message;
        private readonly ConnectionState state;

        public ConnectionInformation(ConnectionState state, string message)
        {
            this.state = state;
            this.message = message;
        }

        public ConnectionState State
        {
            get { return this.state; }
        }

        public string Message
        {
            get { return this.message; }
        }
    }
}
