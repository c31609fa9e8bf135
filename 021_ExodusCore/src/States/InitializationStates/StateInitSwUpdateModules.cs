/*
 * A state without UI that, after the base entry logic runs, fires SwUpdateModulesInitialized
 * straight away so the state machine can continue.
 */
namespace Exodus.Core.States.InitializationStates
{
	public class StateInitSwUpdateModules : StateWithoutUi
	{
		public StateInitSwUpdateModules(StateConstructionData stateConstructionData)
			: base(stateConstructionData) { }

		public override void OnStateEntry()
		{
			base.OnStateEntry();
			Fire(SwUpdateModulesInitialized);
		}

		public static readonly Trigger SwUpdateModulesInitialized = new Trigger("StateInitSwUpdateModules.SwUpdateModulesInitialized");
	}
}
