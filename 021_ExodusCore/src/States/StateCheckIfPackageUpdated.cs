/*
 * A UI state that waits for the user. OnContinue fires Continue through SetNotRequiresUiAndFire,
 * and OnCancel returns to the previous state without firing any trigger.
 */
namespace Exodus.Core.States
{
	public class StateCheckIfPackageUpdated : StateWithUi
	{
		#region Designer Members

		public static readonly Trigger Continue = new Trigger("StateCheckIfPackageUpdated.Continue");
		#endregion

		#region Constructors

		#region Desgined Constructors

		public StateCheckIfPackageUpdated(StateConstructionData stateConstructionData)
			: base(stateConstructionData)
		{
		}
		
		#endregion	
		
		#endregion	// Constructor(s)

		#region Events handlers

		public void OnContinue()
		{
			SetNotRequiresUiAndFire(Continue);
		}

		public void OnCancel()
		{
			GoToPreviousState();
        }

		#endregion
	}
}
