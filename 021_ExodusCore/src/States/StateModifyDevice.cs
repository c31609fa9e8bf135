using Zalvetor.Exodus.Infrastructure;

namespace Exodus.Core.States
{
    /// <summary>
	/// StateModifyDevice is a parent state for any state that stages execution
	/// in which the device content is updated (Extract, Backup, Clone, Image)
	/// </summary>
	public abstract class StateModifyDevice : SuperStateStalessImplementation<StateModifyDeviceStates, SuperStateConstructionData>
	{
		public static readonly Trigger Done = new Trigger("StateModifyDevice.Done");
		public static readonly Trigger Failed = new Trigger("StateModifyDevice.Failed");
        public static readonly Trigger Abort = new Trigger("StateModifyDevice.Abort");

		protected StateModifyDevice(SuperStateConstructionData stateConstructionData)
			: base(stateConstructionData)
		{
		}

		protected override StateModifyDeviceStates InitializeStates(SuperStateConstructionData stateConstructionData)
		{
			return new StateModifyDeviceStates(new StateJoin(stateConstructionData, Done),
				new StateJoin(stateConstructionData, Failed),
				new StateJoin(stateConstructionData, Abort));
		}
	}
}
