/*
 * Groups the initialization-phase states as public fields of a StateCollection; this class only
 * declares the fields and does not assign them.
 */
namespace Exodus.Core.States.InitializationStates
{
	public class StatesInitialization : StateCollection
	{
		public StateHubDisconnectedOnApplicationStartup StateHubDisconnected;

		public StateInitSwUpdateModules InitSwUpdateModules;
		public StateRestartTheApplication RestartTheApplication;
		public StateUserNotAuthenticated UserNotAuthenticated;
		public StateInitCoreModules InitCoreModules;
		public StateInitOptionalModules InitOptionalModules;
	}
}
