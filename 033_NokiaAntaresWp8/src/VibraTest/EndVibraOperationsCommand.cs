using Nokia.Antares.Command;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.VibraTest
{
    using Nokia.Antares.Contract;
    
    /// <summary>
    /// Command to end Vibra operation(s).
    /// </summary>
    [Wp8Contract]
    public sealed class EndVibraOperationsCommand : Command<bool>
    {
        [Dependency]
        internal IChiTest ChiTest;
        
        private readonly bool vibraWorking;
    
        /// <summary>
        /// Initializes a new instance of the EndVibraOperationsCommand class.
        /// </summary>
        /// <param name="vibraWorking">A boolean containing the result of VibraTest to end, the result is persisted on WP8</param>
        public EndVibraOperationsCommand(bool vibraWorking)
        {
            this.vibraWorking = vibraWorking;
        }
    
        protected override bool ExecuteCore()
        {
            // Respect the parameter provided from the test sequence
            return vibraWorking;
        }
    }
}
