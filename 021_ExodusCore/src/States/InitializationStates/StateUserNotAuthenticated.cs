/*
 * A UI state that waits for the UI to call AuthenticationSuccessful, which fires UserAuthenticated
 * to leave the state.
 */
namespace Exodus.Core.States.InitializationStates
{
	public class StateUserNotAuthenticated : StateWithUi
	{
		public StateUserNotAuthenticated(StateConstructionData stateConstructionData)
			: base(stateConstructionData) { }

		public void AuthenticationSuccessful()
		{
			Fire(UserAuthenticated);
		}

		public static readonly Trigger UserAuthenticated = new Trigger("StateUserNotAuthenticated.UserAuthenticated");
	}
}
