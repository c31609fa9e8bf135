/*
 * Stops the touch test on the device. It opens a Chi user interface session on the injected test
 * connection, initializes it and sends the stop request, then releases the session in the finally
 * block whether or not the request succeeded.
 */
using System.Diagnostics.CodeAnalysis;
using Nokia.Antares.Command;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.TouchTest
{
    using Nokia.Antares.Contract;
    
    [Wp8Contract]
    public sealed class StopTouchTestCommand : Command.Command
    {
        [Dependency]
        internal IChiTest ChiTest;
    
        protected override void ExecuteCore()
        {
            Chi.Product.UserInterface.IChiUserInterface chiUserInterface = null;

            try
            {
                chiUserInterface = Chi.Product.UserInterface.ChiUserInterface.CreateInstance(this.ChiTest.GetConnection());
                chiUserInterface.Initialize();

                chiUserInterface.TouchTestStop();
            }
            finally
            {
                // Still null if CreateInstance threw.
                if (chiUserInterface != null)
                {
                    chiUserInterface.Release();
                }
            }
        }
    }
}
