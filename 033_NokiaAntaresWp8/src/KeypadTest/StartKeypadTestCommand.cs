/*
 * Starts the keypad test on the device by opening a user-interface interface on the shared test
 * connection and calling KeypadTestStart.
 */
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.UserInterface;

namespace Nokia.Antares.Wp8.KeypadTest
{
    /// <summary>
    /// Command to start KeypadTest.
    /// </summary>
    [Wp8Contract]
    public sealed class StartKeypadTestCommand : Command.Command
    {
        /// <summary>
        /// Instance of ChiTest.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        protected override void ExecuteCore()
        {
            IChiUserInterface chi = null;
            try
            {
                // Each execution opens a fresh interface.
                chi = ChiUserInterface.CreateInstance(ChiTest.GetConnection());
                chi.Initialize();

                chi.KeypadTestStart();
            }
            finally
            {
                // The interface is released even when Initialize or the start call throws.
                if (chi != null)
                {
                    chi.Release();
                }
            }
        }
    }
}
