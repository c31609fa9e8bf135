/*
 * Turns off every LED on the device in a single call, using a CHI user interface session that is
 * opened from the injected test connection and released in finally whenever it was created. The
 * command keeps no state, so one instance can be executed repeatedly.
 */
namespace Nokia.Antares.Wp8.LightTest
{
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.UserInterface;

    [Wp8Contract]
    public sealed class SetAllChannelsOffCommand : Command.Command
    {
        [Dependency]
        internal IChiTest ChiTest;

        protected override void ExecuteCore()
        {
            IChiUserInterface userInterface = null;

            try
            {
                userInterface = ChiUserInterface.CreateInstance(ChiTest.GetConnection());
                userInterface.Initialize();
                userInterface.AllLedOff();
            }
            finally
            {
                if (userInterface != null)
                {
                    userInterface.Release();
                }
            }
        }
    }
}
