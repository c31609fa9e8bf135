/*
 * A UI state with no entry logic of its own; the UI calls RestartTheApplication, which raises
 * Restart when a handler is subscribed.
 */
using System;

namespace Exodus.Core.States.InitializationStates
{
	public class StateRestartTheApplication : StateWithUi
	{
		public StateRestartTheApplication(StateConstructionData stateConstructionData)
			: base(stateConstructionData) { }

		#region Events

		public event Action Restart;

		public void RestartTheApplication()
		{
			var handler = Restart;
			if (handler != null)
				handler();
		}

		#endregion
	}
}
