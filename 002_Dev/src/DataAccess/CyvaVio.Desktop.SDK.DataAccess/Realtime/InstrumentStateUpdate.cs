namespace CyvaVio.Desktop.SDK.DataAccess.Realtime
{
    /// <summary>
    /// Provides update information about an instrument's state 
    /// </summary>
    public struct InstrumentStateUpdate
    {
        private readonly InstrumentState instrumentState;
        private readonly string ric;

        /// <summary>
        /// Constructs a new InstrumentStateUpdate with the given <see cref="Ric"/> and
        /// <see cref="InstrumentState"/>
        /// </summary>
        /// <param name="ric">RIC of the instrument</param>
        /// <param name="instrumentState">State of the instrument</param>
        public InstrumentStateUpdate(string ric, InstrumentState instrumentState)
        {
            this.ric = ric;
            this.instrumentState = instrumentState;
        }

        /// <summary>
        /// RIC of the instrument.
        /// </summary>
        public string Ric
        {
            get { return ric; }
        }

        /// <summary>
        /// The state of the instrument.
        /// </summary>
        public InstrumentState InstrumentState
        {
            get { return instrumentState; }
        }

        public bool Equals(InstrumentStateUpdate other)
        {
            return string.Equals(ric, other.ric);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is InstrumentStateUpdate && Equals((InstrumentStateUpdate)obj);
        }

        public override int GetHashCode()
        {
            return ric != null ? ric.GetHashCode() : 0;
        }

        public static bool operator ==(InstrumentStateUpdate left, InstrumentStateUpdate right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(InstrumentStateUpdate left, InstrumentStateUpdate right)
        {
            return !left.Equals(right);
        }
    }
}
