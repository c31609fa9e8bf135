using System;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Diagnostics;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;

namespace Exodus.Core.States
{
    /// <summary>
    /// The sub-states of a device modification wrapped in a backup and a restore.
    /// </summary>
    public class StateBackupModifyRestoreDeviceStates : StateCollection
    {
        public Operations.StateDoBackup Backup;
        public StateContinueAfterBackupFailed ContinueAfterBackupFailed;
        public StateModifyDevice ModifyDevice;
        public StateContinueAfterModifyDeviceFailed ContinueAfterModifyDeviceFailed;
        public StateConnect Connect;
        public Operations.StateDoRestore Restore;
        public StateContinueAfterRestoreToPhoneFailed ContinueAfterRestoreToPhoneFailed;
        public Operations.StateDoCopy RestoreToUsbDrive;
        public StateJoin Done;
        public StateJoin Failed;
        public StateJoin Abort;
    }

    /// <summary>
    /// Data for construction of StateBackupModifyRestoreDevice.
    /// </summary>
    public class StateBackupModifyRestoreDeviceCreateData : SuperStateConstructionData
    {
        public readonly StateModifyDevice ModifyDevice;
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

        /// <summary>
        /// The diagnostics action whose results the backup and restore report; null outside diagnostics.
        /// </summary>
        public readonly Func<AtomicActionResult> GetActionResult;

        public StateBackupModifyRestoreDeviceCreateData(SuperStateConstructionData baseData, StateModifyDevice modifyDevice,
            IDiagnosticsPhoneManager diagnosticsPhoneManager, Func<AtomicActionResult> getActionResult)
            : base(baseData)
        {
            ModifyDevice = modifyDevice;
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
            GetActionResult = getActionResult;
        }
    }

    /// <summary>
    /// Modifies the phone (flash, repair) keeping its data: the phone is backed up, modified, reconnected and
    /// restored. The operator decides how to go on when a step fails; the backed up data can then be restored to
    /// the phone or saved to a drive. Ends with Done, Failed or Abort.
    /// </summary>
    public class StateBackupModifyRestoreDevice : SuperStateStalessImplementation<StateBackupModifyRestoreDeviceStates, StateBackupModifyRestoreDeviceCreateData>
    {
        public static readonly Trigger Done = new Trigger("StateBackupModifyRestoreDevice.Done");
        public static readonly Trigger Failed = new Trigger("StateBackupModifyRestoreDevice.Failed");
        public static readonly Trigger Abort = new Trigger("StateBackupModifyRestoreDevice.Abort");

        private bool _backupSucceeded;

        public StateBackupModifyRestoreDevice(StateBackupModifyRestoreDeviceCreateData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public override void OnStateEntry()
        {
            if (!Context.BackPressed)
            {
                _backupSucceeded = false;
            }
            base.OnStateEntry();
        }

        /// <summary>
        /// The trigger with which a failed modification ends.
        /// </summary>
        protected virtual Trigger FailedTrigger
        {
            get { return Failed; }
        }

        protected override StateBackupModifyRestoreDeviceStates InitializeStates(StateBackupModifyRestoreDeviceCreateData data)
        {
            var getActionResult = data.GetActionResult;
            bool inDiagnostics = getActionResult != null;

            return new StateBackupModifyRestoreDeviceStates
            {
                Backup = inDiagnostics ? new Diagnostics.StateDoBackup(data, false, getActionResult) : new Operations.StateDoBackup(data, false),
                ContinueAfterBackupFailed = new StateContinueAfterBackupFailed(data),
                ModifyDevice = data.ModifyDevice,
                ContinueAfterModifyDeviceFailed = new StateContinueAfterModifyDeviceFailed(data, () => _backupSucceeded),
                Connect = new StateConnect(data, () => data.DiagnosticsPhoneManager.PhoneConnectionSucceeded),
                Restore = inDiagnostics
                    ? new Diagnostics.StateDoRestore(data, false, data.DiagnosticsPhoneManager, getActionResult)
                    : new Operations.StateDoRestore(data, false),
                ContinueAfterRestoreToPhoneFailed = new StateContinueAfterRestoreToPhoneFailed(data),
                RestoreToUsbDrive = inDiagnostics ? new Diagnostics.StateDoCopy(data, getActionResult) : new Operations.StateDoCopy(data),
                Done = new StateJoin(data, Done),
                Failed = new StateJoin(data, FailedTrigger),
                Abort = new StateJoin(data, Abort)
            };
        }

        protected override void ConfigureStates(StateBackupModifyRestoreDeviceStates states)
        {
            SM.Configure(states.Backup)
                .PermitDynamic(Operations.StateDoBackup.DoBackupCompleted, () =>
                {
                    _backupSucceeded = true;
                    return states.ModifyDevice;
                })
                .Permit(Operations.StateDoBackup.DoBackupFailed, states.ContinueAfterBackupFailed);

            SM.Configure(states.ContinueAfterBackupFailed)
                .Permit(StateContinueAfterBackupFailed.ContinueWithoutBackup, states.ModifyDevice)
                .Permit(StateContinueAfterBackupFailed.Stop, states.Failed)
                .Permit(StateContinueAfterBackupFailed.Leave, states.Abort);

            SM.Configure(states.ModifyDevice)
                .PermitDynamic(StateModifyDevice.Done, () => _backupSucceeded ? (IState)states.Connect : states.Done)
                .Permit(StateModifyDevice.Failed, states.ContinueAfterModifyDeviceFailed)
                .Permit(StateModifyDevice.Abort, states.Abort);

            SM.Configure(states.ContinueAfterModifyDeviceFailed)
                .Permit(StateContinueAfterModifyDeviceFailed.RestoreToPhone, states.Connect)
                .Permit(StateContinueAfterModifyDeviceFailed.RestoreToUsbDrive, states.RestoreToUsbDrive)
                .Permit(StateContinueAfterModifyDeviceFailed.Skip, states.Failed);

            SM.Configure(states.Connect)
                .Permit(StateConnect.DevicesConnected, states.Restore)
                .Permit(StateConnect.DeviceConnectionCanceled, states.Abort);

            SM.Configure(states.Restore)
                .PermitDynamic(Operations.StateDoRestore.RestoreCompleted, () =>
                    states.Restore.Success ? (IState)states.Done : states.ContinueAfterRestoreToPhoneFailed);

            SM.Configure(states.ContinueAfterRestoreToPhoneFailed)
                .Permit(StateContinueAfterRestoreToPhoneFailed.RestoreToUsbDrive, states.RestoreToUsbDrive)
                .Permit(StateContinueAfterRestoreToPhoneFailed.Skip, states.Failed);

            SM.Configure(states.RestoreToUsbDrive)
                .Permit(Operations.StateDoCopy.CopyCompleted, states.Failed);
        }

        protected override Func<IState> GetInitialState(StateBackupModifyRestoreDeviceStates states)
        {
            return () => states.Backup;
        }
    }
}
