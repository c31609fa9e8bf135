/*
 * Stops the vibra. It opens a CHI haptics wrapper on the injected CHI test connection, initializes
 * it, and calls VibraOff with the software-layer trigger. The wrapper is released in finally even
 * if the call fails.
 */
namespace Nokia.Antares.Wp8.VibraTest
{
    using Nokia.Antares.Command;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Connectivity;
    using Nokia.Chi.Product.Haptics;

    [Wp8ContractAttribute]
    public sealed class VibraOffCommand : Command
    {
        [Dependency]
        internal IChiTest ChiTest;

        protected override void ExecuteCore()
        {
            IChiHaptics chiHaptics = null;

            try
            {
                chiHaptics = ChiHaptics.CreateInstance((IChiConnection)this.ChiTest.GetConnection());
                chiHaptics.Initialize();
                chiHaptics.VibraOff(VibraControl.TriggerIsSwLayer);
            }
            finally
            {
                if (chiHaptics != null)
                {
                    chiHaptics.Release();
                }
            }
        }
    }
}
