/*
 * Shows the all-green test pattern on one display of the device through a user-interface interface
 * opened on the shared test connection.
 */
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.UserInterface;

namespace Nokia.Antares.Wp8.DisplayTest
{
    [Wp8Contract]
    public sealed class DisplayPatternAllGreenCommand : Command.Command
    {
        [Dependency]
        internal IChiTest ChiTest = null;
        private readonly int displayId;
        /// <summary>
        /// displayId defaults to 0 and is passed unchanged to DisplayTestPicture.
        /// </summary>
        public DisplayPatternAllGreenCommand(int displayId = 0)
        {
            this.displayId = displayId; 
        }

        protected override void ExecuteCore()
        {
            IChiUserInterface chi = null;
            try
            {
                chi = ChiUserInterface.CreateInstance(ChiTest.GetConnection());
                chi.Initialize();

                chi.DisplayTestPicture(displayId, DisplayPattern.AllGreen);
            }
            finally
            {
                // The interface is released whether or not Initialize or the pattern call throws.
                if (chi != null)
                {
                    chi.Release();
                }
            }
        }
    }
}
