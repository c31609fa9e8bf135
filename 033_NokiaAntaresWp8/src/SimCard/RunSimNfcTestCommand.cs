/*
 * Runs the SIM NFC test on the device and returns the bool from SimNfcTest. The SIM session is
 * created on the injected connection, initialized before the test, and released in a finally block
 * even when the test throws.
 */
using Nokia.Antares.Command;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.Sim;
using Nokia.Chi.Connectivity;

namespace Nokia.Antares.Wp8.SimCard
{
    [Wp8Contract]
    public sealed class RunSimNfcTestCommand : Command<bool>
    {
        [Dependency]
        internal IChiTest ChiTest;

        protected override bool ExecuteCore()
        {
            IChiSim chiSim = null;

            // Need to initialize AT interface
            try
            {
                chiSim = ChiSim.CreateInstance((IChiConnection)ChiTest.GetConnection());
                chiSim.Initialize();
                return chiSim.SimNfcTest();
            }
            finally
            {
                if (chiSim != null)
                    chiSim.Release();
            }
        }
    }
}
