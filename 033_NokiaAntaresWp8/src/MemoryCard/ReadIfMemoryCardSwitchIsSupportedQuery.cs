/*
 * Asks the device over a CHI connections session which switches it supports, and reports whether
 * switch id 2048 is among them. The session is created from the injected test connection and
 * initialized before use. It is released in finally, so an early return from inside the loop still
 * releases it.
 */
namespace Nokia.Antares.Wp8.MemoryCard
{
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.Connections;

    [Wp8Contract]
    public sealed class ReadIfMemoryCardSwitchIsSupportedQuery : Query.Query<bool>
    {
        [Dependency]
        internal IChiTest ChiTest;

        protected override bool ExecuteCore()
        {
            IChiConnections connection = null;

            try
            {
                connection = ChiConnections.CreateInstance(ChiTest.GetConnection());
                connection.Initialize();

                SupportedSwitches[] switches = connection.SupportedSwitchRead();

                foreach (SupportedSwitches switchElement in switches)
                {
                    if (switchElement.SwitchId == 2048)
                    {
                        return true;
                    }
                }

                // An empty switch list, or one with no matching id, ends here.
                return false;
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
