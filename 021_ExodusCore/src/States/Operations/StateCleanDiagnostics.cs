/*
 * An operation state that ends a diagnostics session. Its transfer step hands the UI to the
 * diagnostics phone manager, finalizes the phone, and shows success help when the phone connection
 * succeeded. It then releases the phone. Any exception is logged, and the step still returns true.
 * Finalizing lets the user leave, sets the exit-to-main flag and starts the forced-update time
 * detector. Exit clears the temporary phone data location before the base exit runs.
 */
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Core.States.Diagnostics;
using Exodus.Types;

namespace Exodus.Core.States.Operations
{
	public class StateCleanDiagnostics : StateOperationBase
	{
		public static readonly Trigger DiagCleanupDone = new Trigger("StateCleanDiagnostics.DiagCleanupDone");

		private readonly IDiagnosticsPhoneManager _diagnosticsPhoneManager;

		public StateCleanDiagnostics(StateConstructionData stateConstructionData, IDiagnosticsPhoneManager diagnosticsPhoneManager)
			: base(stateConstructionData, true, false)
		{
			_diagnosticsPhoneManager = diagnosticsPhoneManager;
			// Turns off the base class's RestartAutodetect and SetTransferSetupOnEntry options for
			// this state.
			RestartAutodetect = false;
			SetTransferSetupOnEntry = false;
		}

		protected override void PrepareTransfer()
		{
		}

		protected override bool DoTransfer()
		{
			try
			{
				_diagnosticsPhoneManager.SetUserInteraction(Ui);
				// FOR DIAGNOSTICS  - PERFORM FINALIZATION WHEN COMPLETING READINESS TIMER ...
				_diagnosticsPhoneManager.FinalizeDiagnosticsPhone();
				var help = _diagnosticsPhoneManager.PhoneConnectionSucceeded ? _diagnosticsPhoneManager.GetSuccessHelp() : null;
				if (help != null)
				{
					// The help title reads Diagnostics for a diagnostics transfer and Buyback for
					// any other transfer type.
					var transferTypeName = Context.TransferSetup.TransferType == TransferType.Diagnostics ? Strings.Diagnostics : Strings.Buyback;
					Ui.ShowHelp(new UIString(transferTypeName), help, false);
				}

				_diagnosticsPhoneManager.ReleaseDiagnosticsPhone();
			}
			catch (System.Exception e)
			{
				mLog.Error(e);
			}

			return true;
		}

		protected override void FinalizeTransferStage(bool transactionStatus)
		{
			CanLeave = true;
		    AppHelper.ExitingToMain = true;
	        ForcedUpdateTimeEventDetectorRegistrar.Instance.Start();
		}

		#region Designer Members

		protected override Trigger GetExitTrigger()
		{
			return DiagCleanupDone;
		}

		#endregion

		protected override void SaveSelectedPhoneInRecentlyUsedList()
		{
			/*Not supposed to save Diagnostics in RecentlyUsedList*/
		}

		public override void OnStateExit()
		{
			mLog.Info("StateFinished.OnStateExit - Trying to delete files from TemporaryPhoneDataLocation");
			TemporaryPhoneDataLocation.Instance.ClearDataLocation();
			base.OnStateExit();
		}
	}
}
