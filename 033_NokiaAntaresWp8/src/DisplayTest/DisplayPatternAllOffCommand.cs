/*
 * Switches one display of the device to the all-off test pattern through a user-interface
 * interface opened on the shared test connection.
 */
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.UserInterface;

namespace Nokia.Antares.Wp8.DisplayTest
{
    [Wp8Contract]
    public sealed class DisplayPatternAllOffCommand : Command.Command
    {
        [Dependency]
        internal IChiTest ChiTest = null;

        private int displayId;


        /// <summary>
        /// displayId defaults to 0 and is passed unchanged to DisplayTestPicture.
        /// </summary>
        public DisplayPatternAllOffCommand(int displayId = 0)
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

                chi.DisplayTestPicture(displayId, DisplayPattern.AllOff);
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
