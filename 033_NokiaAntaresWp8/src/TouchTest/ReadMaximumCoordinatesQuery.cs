/*
 * Reads the touch test configuration from the device and returns its maximum X and Y values as
 * TouchCoordinates. A Chi user interface session is created from the injected test connection and
 * initialized, then released in the finally block even when the read fails.
 */
using Nokia.Antares.Query;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.TouchTest
{
    using Nokia.Antares.Contract;
    
    [Wp8Contract]
    public sealed class ReadMaximumCoordinatesQuery : Query<TouchCoordinates>
    {
        [Dependency]
        internal IChiTest ChiTest;
        
        protected override TouchCoordinates ExecuteCore()
        {
            Chi.Product.UserInterface.IChiUserInterface chiUserInterface = null;

            try
            {
                chiUserInterface = Chi.Product.UserInterface.ChiUserInterface.CreateInstance(this.ChiTest.GetConnection());
                chiUserInterface.Initialize();

                var result = chiUserInterface.TouchTestConfigurationRead();
                return new TouchCoordinates { X = result.Xmax, Y = result.Ymax };
            }
            finally
            {
                if (chiUserInterface != null)
                {
                    chiUserInterface.Release();
                }
            }
        }
    }
}
