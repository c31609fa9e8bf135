// Stand-in for the native Genesis transfer engine that Exodus.Connector drives: no phone is ever
// connected here, so every phone operation ends at once with NoPhoneConnected.
namespace GenesisEngine
{
    public enum EngineResult
    {
        Success,
        NoPhoneConnected
    }

    public static class TransferEngine
    {
        /// <summary>Number of phones the engine sees on its links: none.</summary>
        public static int ConnectedPhones
        {
            get { return 0; }
        }

        /// <summary>Runs the named operation (reader, writer, maintenance, tool...) on the connected phone.</summary>
        public static EngineResult Run(string operation)
        {
            return ConnectedPhones == 0 ? EngineResult.NoPhoneConnected : EngineResult.Success;
        }
    }
}
