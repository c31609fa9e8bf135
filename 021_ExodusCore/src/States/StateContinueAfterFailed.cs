using System;
using System.Collections.Generic;

namespace Exodus.Core.States
{
    /// <summary>
    /// Asked when the backup before a device modification failed: go on without a backup, or stop.
    /// </summary>
    public class StateContinueAfterBackupFailed : StateWithUi
    {
        public static readonly Trigger ContinueWithoutBackup = new Trigger("StateContinueAfterBackupFailed.ContinueWithoutBackup");
        public static readonly Trigger Stop = new Trigger("StateContinueAfterBackupFailed.Stop");
        public static readonly Trigger Leave = new Trigger("StateContinueAfterBackupFailed.Leave");

        public StateContinueAfterBackupFailed(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public void Decide(YesNoDecision decision)
        {
            Fire(decision == YesNoDecision.Yes ? ContinueWithoutBackup : Stop);
        }

        /// <summary>
        /// The operator leaves the diagnostics session.
        /// </summary>
        public void LeaveDiagnostics()
        {
            Fire(Leave);
        }
    }

    /// <summary>
    /// Asked when the device modification failed: where the backed up data goes back to.
    /// </summary>
    public class StateContinueAfterModifyDeviceFailed : StateWithUi
    {
        public static readonly Trigger RestoreToPhone = new Trigger("StateContinueAfterModifyDeviceFailed.RestoreToPhone");
        public static readonly Trigger RestoreToUsbDrive = new Trigger("StateContinueAfterModifyDeviceFailed.RestoreToUsbDrive");
        public static readonly Trigger Skip = new Trigger("StateContinueAfterModifyDeviceFailed.Skip");

        private readonly Func<bool> _isBackupAvailable;

        /// <param name="isBackupAvailable">Whether there is backed up data to restore.</param>
        public StateContinueAfterModifyDeviceFailed(StateConstructionData stateConstructionData, Func<bool> isBackupAvailable)
            : base(stateConstructionData)
        {
            _isBackupAvailable = isBackupAvailable;
        }

        /// <summary>
        /// The decisions offered: the restores only where there is a backup.
        /// </summary>
        public IList<RestoreDecision> AvailableChoices
        {
            get
            {
                return _isBackupAvailable()
                    ? new[] { RestoreDecision.RestoreToPhone, RestoreDecision.RestoreToUsbDrive, RestoreDecision.Skip }
                    : new[] { RestoreDecision.Skip };
            }
        }

        public void Decide(RestoreDecision decision)
        {
            switch (decision)
            {
                case RestoreDecision.RestoreToPhone:
                    Fire(RestoreToPhone);
                    break;
                case RestoreDecision.RestoreToUsbDrive:
                    Fire(RestoreToUsbDrive);
                    break;
                default:
                    Fire(Skip);
                    break;
            }
        }
    }

    /// <summary>
    /// Asked when restoring the backed up data to the phone failed: save it to a drive instead, or not.
    /// </summary>
    public class StateContinueAfterRestoreToPhoneFailed : StateWithUi
    {
        public static readonly Trigger RestoreToUsbDrive = new Trigger("StateContinueAfterRestoreToPhoneFailed.RestoreToUsbDrive");
        public static readonly Trigger Skip = new Trigger("StateContinueAfterRestoreToPhoneFailed.Skip");

        public StateContinueAfterRestoreToPhoneFailed(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public void Decide(YesNoDecision decision)
        {
            Fire(decision == YesNoDecision.Yes ? RestoreToUsbDrive : Skip);
        }
    }
}
