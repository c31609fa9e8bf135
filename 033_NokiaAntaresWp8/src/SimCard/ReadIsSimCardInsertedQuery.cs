/*
 * Asks the device whether a SIM card is inserted for the given slot and interface type. The check
 * runs through a SIM session created on the injected connection and initialized first, and the
 * session is released in a finally block.
 */
using Nokia.Antares.Query;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.Sim;
using Nokia.Chi.Connectivity;

namespace Nokia.Antares.Wp8.SimCard
{
    [Wp8Contract]
    public sealed class ReadIsSimCardInsertedQuery : Query<bool>
    {
        [Dependency]
        internal IChiTest ChiTest;
        private readonly int slotNumber;
        private readonly int ifType;

        /// <summary>
        /// Both parameters default to 1 and are passed to IsSimInserted unchanged.
        /// </summary>
        public ReadIsSimCardInsertedQuery(int slotNumber = 1, int ifType = 1)
        {
            this.slotNumber = slotNumber;
            this.ifType = ifType;
        }

        protected override bool ExecuteCore()
        {
            IChiSim chiSim = null;

            // Need to initialize AT interface
            try
            {
                chiSim = ChiSim.CreateInstance((IChiConnection)ChiTest.GetConnection());
                chiSim.Initialize();

                return chiSim.IsSimInserted(slotNumber, ifType); 

            }
            finally
            {
                if (chiSim != null)
                    chiSim.Release();
            }
        }
    }
}
