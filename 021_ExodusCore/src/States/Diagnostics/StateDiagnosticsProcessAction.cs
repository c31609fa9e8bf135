/*
 * Runs one batch of diagnostics actions as a nested state machine. Analyze inspects the current
 * batch and then does one of four things: skips it, connects devices and runs it, passes it
 * straight to the action runner, or disconnects the diagnostics phone. In the disconnect case it
 * hands over to a backup, modify and restore flow that wraps the same runner. Each path ends in
 * one of three join states, which leave the super state with its own Done, Failed or Abort
 * trigger.
 */
using System;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Connect;

namespace Exodus.Core.States.Diagnostics
{
    public class StateDiagnosticsProcessAction : SuperStateStalessImplementation<StateDiagnosticsProcessActionStates, StateDiagnosticsProcessActionCreationData>
    {
        public static readonly Trigger Done = new Trigger("StateDiagnosticsProcessAction.Done");
        public static readonly Trigger Failed = new Trigger("StateDiagnosticsProcessAction.Failed");
        public static readonly Trigger Abort = new Trigger("StateDiagnosticsProcessAction.Abort");

        public StateDiagnosticsProcessAction(StateDiagnosticsProcessActionCreationData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        protected override StateDiagnosticsProcessActionStates InitializeStates(StateDiagnosticsProcessActionCreationData stateConstructionData)
        {
            // One data object is shared by the direct runner state and the adapter wrapped inside
            // ModifyPhone, so both read the same batch getter and report through the same status
            // setter and callback.
            var dataRuns2 = new StateRunAutomaticActions2Data(stateConstructionData, stateConstructionData.GetCurrentActionsBatch,
                                                            stateConstructionData.SetBpNodeResultStatus, stateConstructionData.DiagnosticsPhoneManager, 
                                                            stateConstructionData.DiagCallback, stateConstructionData.OperationSide);

            var runAutomaticActionsAdapter = new StateRunAutomaticActions2Adapter(new StateRunAutomaticActions2AdapterCreateData(stateConstructionData, dataRuns2));

            // The result getter is a lambda, so it reads the first tuple of whatever batch is
            // current when it is called, not the batch present at construction.
            var dataModify = new StateBackupModifyRestoreDeviceCreateData(stateConstructionData, runAutomaticActionsAdapter,
                                            stateConstructionData.DiagnosticsPhoneManager, () => stateConstructionData.GetCurrentActionsBatch()[0].Item2);

            var stateCollection = new StateDiagnosticsProcessActionStates
            {
                Analyze = new StateAnalyzeAction(stateConstructionData, () => stateConstructionData.GetCurrentActionsBatch()),
                DisconnectDiagPhone = new StateDisconnectDiagPhone(stateConstructionData, stateConstructionData.DiagnosticsPhoneManager),
                ModifyPhone = new StateBackupModifyRestoreDevice(dataModify),
                Connect = new StateConnect(stateConstructionData, () => stateConstructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded),
                RunAutomaticActions = new StateRunAutomaticActions2(dataRuns2),

                Done = new StateJoin(stateConstructionData, Done),
                Failed = new StateJoin(stateConstructionData, Failed),
                Abort = new StateJoin(stateConstructionData, Abort)
            };
            return stateCollection;
        }

        protected override void ConfigureStates(StateDiagnosticsProcessActionStates s)
        {
            // Skip finishes without touching the phone, PlayItSafe goes through disconnect and
            // ModifyPhone, CarteBlanche connects devices first, and PassThrough runs the actions
            // immediately.
            SM.Configure(s.Analyze)
                .Permit(StateAnalyzeAction.Skip, s.Done)
                .Permit(StateAnalyzeAction.PlayItSafe, s.DisconnectDiagPhone)
                .Permit(StateAnalyzeAction.CarteBlanche, s.Connect)
                .Permit(StateAnalyzeAction.PassThrough, s.RunAutomaticActions);

            SM.Configure(s.DisconnectDiagPhone)
                .Permit(StateDisconnectDiagPhone.DiagPhoneDisconnected, s.ModifyPhone);

            SM.Configure(s.ModifyPhone)
                .Permit(StateBackupModifyRestoreDevice.Done, s.Done)
                .Permit(StateBackupModifyRestoreDevice.Failed, s.Failed)
                .Permit(StateBackupModifyRestoreDevice.Abort, s.Abort);

            // Cancelling the device connection ends as Abort rather than Failed.
            SM.Configure(s.Connect)
                .Permit(StateConnect.DevicesConnected, s.RunAutomaticActions)
                .Permit(StateConnect.DeviceConnectionCanceled, s.Abort);

            SM.Configure(s.RunAutomaticActions)
                .Permit(StateRunAutomaticActions2.Done, s.Done)
                .Permit(StateRunAutomaticActions2.Failed, s.Failed)
                .Permit(StateRunAutomaticActions2.Abort, s.Abort);
        }

        protected override Func<IState> GetInitialState(StateDiagnosticsProcessActionStates s)
        {
            // Every run of the super state starts at Analyze.
            return () => s.Analyze;
        }
    }
}
