/*
 * Starts one self-test on the device, identified by the constant below, through a self-test
 * interface opened on the shared test connection.
 */
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.Selftest;

namespace Nokia.Antares.Wp8.LightTest
{
    /// <summary>
    /// Command for Camera Flash.
    /// </summary>
    [Wp8Contract]
    public sealed class CameraFlashCommand : Command.Command
    {
        /// <summary>
        /// Instance of chitest.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest = null;


        protected override void ExecuteCore()
        {
            IChiSelftest chi = null;
            try
            {
                chi = ChiSelftest.CreateInstance(this.ChiTest.GetConnection());
                chi.Initialize();

                const int CFlashTest = 0x79;

                // The id is passed as a one-element list; the command returns after starting the
                // test and reads no result.
                chi.StartListedTests(new[] { CFlashTest });
            }
            finally
            {
                if (chi != null)
                {
                    chi.Release();
                }
            }
        }
    }
}
