/*
 * Starts the vibra at a stored intensity through a CHI haptics wrapper. The wrapper is opened on
 * the injected CHI test connection, initialized, and released in finally.
 */
namespace Nokia.Antares.Wp8.VibraTest
{
    using Nokia.Antares.Command;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Connectivity;
    using Nokia.Chi.Product.Haptics;

    [Wp8ContractAttribute]
    public sealed class VibraOnCommand : Command
    {
        [Dependency]
        internal IChiTest ChiTest;

        private readonly int intensity;

        /// <summary>
        /// The parameterless constructor uses intensity 40.
        /// </summary>
        public VibraOnCommand()
            : this(40)
        {
        }

        public VibraOnCommand(int intensity)
        {
            // The remainder by 101 keeps positive inputs in 0..100: 100 stays 100, 101 becomes 0
            // and 150 becomes 49. C# remainder keeps the sign, so -5 stays -5.
            this.intensity = intensity % 101;
        }

        protected override void ExecuteCore()
        {
            IChiHaptics chiHaptics = null;

            try
            {
                chiHaptics = ChiHaptics.CreateInstance((IChiConnection)this.ChiTest.GetConnection());
                chiHaptics.Initialize();
                // The software-layer trigger is passed, the same one VibraOffCommand uses to stop.
                chiHaptics.VibraOn(this.intensity, VibraControl.TriggerIsSwLayer);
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
