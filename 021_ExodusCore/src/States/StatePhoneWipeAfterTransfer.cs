/*
 * Builds the wipe-after-transfer super state: a wipe decision step, a standalone link selection on
 * the source side, a connect step, and then the wipe itself. InitializeStates creates the
 * sub-states from construction data that carries the pre-wipe transfer type and a diagnostics
 * phone manager. ConfigureStates chains the sub-states by triggers, and GetInitialState starts at
 * the decision step. On entry, the shared transfer setup is switched to the wipe type with an
 * undefined stage. Completion is signalled by the wipe state's own trigger, which this super state
 * re-exposes.
 */
namespace Exodus.Core.States
{
	using System;

	using Exodus.Core.States.Connect;
	using Exodus.Core.States.Diagnostics;
	using Exodus.Core.States.Operations;

	using Exodus.Types;
	using Exodus.Core.Helpers;

	/// <summary>
	/// State containing sub-states pertaining to the wipe process
	/// </summary>
	public class StatePhoneWipeAfterTransferStates : StateCollection
	{
		#region Fields

		public StateWipeDecisions Decisions;

		public StateSelectLinkStandAlone SelectLinkStandAlone;

		public StateConnect Connect;

		public StateDoPhoneWipe DoWipe;

		#endregion
	}

	/// <summary>
	/// State Construction data for the StatePhoneWipeAfterTransfer
	/// </summary>
	public class StatePhoneWipeAfterTransferConstructionData : SuperStateConstructionData
	{
		#region Properties

		/// <summary>
		/// Handed to the decisions sub-state as its pre-wipe transfer type.
		/// </summary>
		public readonly TransferType TransferTypeBeforeWipe;

		/// <summary>
		/// Its PhoneConnectionSucceeded value is read lazily by the connect sub-state's condition
		/// lambda, not at construction time.
		/// </summary>
		public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

		#endregion

		#region Ctor

		public StatePhoneWipeAfterTransferConstructionData(SuperStateConstructionData constructinoData, TransferType transferTypeBeforeWipe, IDiagnosticsPhoneManager diagnosticsPhoneManager)
			: base(constructinoData)
		{
			TransferTypeBeforeWipe = transferTypeBeforeWipe;
			DiagnosticsPhoneManager = diagnosticsPhoneManager;
		}

		#endregion
	}

	/// <summary>
	/// Super state containing the wipe sub states
	/// </summary>
	public class StatePhoneWipeAfterTransfer : OperationSuperState<StatePhoneWipeAfterTransferStates, StatePhoneWipeAfterTransferConstructionData>
	{
		#region Fields

		/// <summary>
		/// These fields keep the wipe and decision instances so that ConfigureStates and
		/// GetResultsReportingState can reach them after InitializeStates has run.
		/// </summary>
		private StateDoPhoneWipe stateDoPhoneWipe;
		private StateWipeDecisions stateDecisions;
		#endregion

		#region Properties

		/// <summary>
		/// Re-exports the wipe state's completion trigger, so enclosing state machines react to the
		/// same trigger object.
		/// </summary>
		public static readonly Trigger Completed = StateDoPhoneWipe.PhoneWipeCompleted;

		#endregion

		#region Ctor

		public StatePhoneWipeAfterTransfer(StatePhoneWipeAfterTransferConstructionData stateConstructionData)
			: base(stateConstructionData)
		{
		}

		#endregion

		#region Overrides

		public override void OnStateEntry()
		{
			base.OnStateEntry();
			// The base entry runs first, so these assignments override whatever stage and type the
			// preceding transfer left in the shared setup.
			Context.TransferSetup.TransferStage = TransferStage.Undefined;
			Context.TransferSetup.TransferType = TransferType.Wipe;
		}

		protected override StatePhoneWipeAfterTransferStates InitializeStates(StatePhoneWipeAfterTransferConstructionData stateConstructionData)
		{
			stateDoPhoneWipe = new StateDoPhoneWipe(stateConstructionData);
			stateDecisions = new StateWipeDecisions(stateConstructionData, stateConstructionData.TransferTypeBeforeWipe);

			//Links selection is standalone for the wipe after transfer
			var linksFlowStateCD = new StateBase.StateConstructionData(stateConstructionData.Context, stateConstructionData.TriggerAction, stateConstructionData.Home, stateConstructionData.Home, stateConstructionData.AsyncService); //set back to Home

			// Connect is built from the rebuilt construction data rather than the super state's
			// own.
			return new StatePhoneWipeAfterTransferStates
			{
				Decisions = stateDecisions,
				SelectLinkStandAlone = new StateSelectLinkStandAlone(stateConstructionData, Side.Source),
				Connect = new StateConnect(linksFlowStateCD, () => stateConstructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded),
				DoWipe = stateDoPhoneWipe,
			};
		}

		protected override void ConfigureStates(StatePhoneWipeAfterTransferStates states)
		{
			// Configured transitions: decisions on UserAgreed go to link selection, link selection
			// on LinkSelectedStandAlone goes to connect, and connect on DevicesConnected goes to
			// the wipe.
			SM.Configure(states.Decisions).Permit(StateWipeDecisions.UserAgreed, states.SelectLinkStandAlone);
			SM.Configure(states.SelectLinkStandAlone).Permit(StateSelectLinkStandAlone.LinkSelectedStandAlone, states.Connect);
			// The target is the stored field, which is the same instance assigned to
			// states.DoWipe.
			SM.Configure(states.Connect).Permit(StateConnect.DevicesConnected, stateDoPhoneWipe);
		}

		protected override Func<IState> GetInitialState(StatePhoneWipeAfterTransferStates states)
		{
			return () => states.Decisions;
		}

		protected override IStateOperationBase GetResultsReportingState()
		{
			// The wipe sub-state is the one whose results are reported for this super state.
			return stateDoPhoneWipe;
		}
		#endregion
	}
}
