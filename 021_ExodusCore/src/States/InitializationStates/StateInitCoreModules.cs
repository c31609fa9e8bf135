/*
 * A state without UI that, after the base entry logic runs, fires CoreModulesInitialized straight
 * away so the state machine moves on.
 */
namespace Exodus.Core.States.InitializationStates
{
	public class StateInitCoreModules : StateWithoutUi
	{
		public StateInitCoreModules(StateConstructionData stateConstructionData)
			: base(stateConstructionData) { }
		
		public override void OnStateEntry()
		{
			base.OnStateEntry();
			Fire(CoreModulesInitialized);
		}

		public static readonly Trigger CoreModulesInitialized = new Trigger("StateInitCoreModules.CoreModulesInitialized");
	}
}
