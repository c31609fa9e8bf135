/*
 * Reads the state of memory card switch 2048 over a CHI connections session and returns it as Open
 * or Closed. The read is requested for that id, and the returned entries are still scanned for a
 * matching id. If none matches, a DeviceTestResponseException is thrown. The session is released
 * in finally either way.
 */
namespace Nokia.Antares.Wp8.MemoryCard
{
    using System;

    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.Connections;
    using Nokia.Antares.Wp8.Exception;

    [Wp8Contract]
    public sealed class ReadMemoryCardSwitchStateQuery : Query.Query<MemoryCardSwitchStatus>
    {
        [Dependency]
        internal IChiTest ChiTest;

        protected override MemoryCardSwitchStatus ExecuteCore()
        {
            IChiConnections connection = null;

            try
            {
                connection = ChiConnections.CreateInstance(ChiTest.GetConnection());
                connection.Initialize();

                SwitchStateInfoStruct[] switchStates = connection.SwitchStateRead(2048);

                foreach (SwitchStateInfoStruct switchState in switchStates)
                {
                    if (switchState.SwitchId == 2048)
                    {
                        // A true status maps to Closed, and false maps to Open.
                        return switchState.Status ? MemoryCardSwitchStatus.Closed : MemoryCardSwitchStatus.Open;
                    }
                }

                throw new DeviceTestResponseException(
                   "Memory card switch status reading failed. Check first if this functionality is supported!");
            }
            finally
            {
                if (connection != null)
                {
                    ((ChiConnections)connection).Release();
                }
            }
        }
    }
}
