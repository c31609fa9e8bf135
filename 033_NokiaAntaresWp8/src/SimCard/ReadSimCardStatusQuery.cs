/*
 * Reads the SIM status for a slot and interface type through a SIM session on the injected
 * connection. A zero status becomes true, and any other status becomes an exception. The session
 * is released in a finally block on both paths.
 */
using Nokia.Antares.Query;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.Sim;
using Nokia.Chi.Connectivity;

namespace Nokia.Antares.Wp8.SimCard
{
    [Wp8Contract]
    public sealed class ReadSimCardStatusQuery : Query<bool>
    {
        [Dependency]
        internal IChiTest ChiTest;
        private readonly int slotNumber;
        private readonly int ifType;

	    /// <summary>
	    /// Both parameters default to 1 and are passed to GetDualSimStatus unchanged.
	    /// </summary>
	    public ReadSimCardStatusQuery(int slotNumber = 1, int ifType = 1)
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
				int response = chiSim.GetDualSimStatus(slotNumber, ifType);
                // This query never returns false. Status 0 gives true, while status 5, for
                // example, is thrown as DeviceTestResponseException with reason
                // (DeviceTestErrorReason)5.
                if (response == 0)
                {
                    return true;
                }

				throw new DeviceTestResponseException((DeviceTestErrorReason)response);
            }
            finally
            {
                if (chiSim != null)
                    chiSim.Release();
            }
        }
    }
}
