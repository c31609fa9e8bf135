/*
 * Issues a ReadDeviceState request through a device-control interface opened on the shared test
 * connection, then releases the interface.
 */
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.DeviceControl;

namespace Nokia.Antares.Wp8.DisplayTest
{
    /// <summary>
    /// Command used to stop display pattern test.
    /// </summary>
    [Wp8Contract]
    public sealed class StopAnyDisplayPatternTestCommand : Command.Command
    {
        /// <summary>
        /// Instance of chitest.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest = null;

        protected override void ExecuteCore()
        {
            IChiDeviceControl chi = null;
            try
            {
                // A new interface is created on each execution.
                chi = ChiDeviceControl.CreateInstance(ChiTest.GetConnection());
                chi.Initialize();

                chi.ReadDeviceState();
            }
            finally
            {
                // Release runs even if Initialize or the read throws.
                if (chi != null)
                {
                    chi.Release();
                }
            }
        }
    }
}
