namespace Exodus.Core.States.Ufed
{
    /// <summary>
    /// The initialization of the extraction application: as the retail one, with the extraction application's
    /// optional modules.
    /// </summary>
    public class SuperStateInitialization : InitializationStates.SuperStateInitialization
    {
        public SuperStateInitialization(SuperStateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        protected override InitializationStates.StateInitOptionalModules CreateStateInitOptionalModules(StateConstructionData stateConstructionData)
        {
            return new StateInitOptionalModules(stateConstructionData);
        }
    }
}
