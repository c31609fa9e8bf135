/*
 * Holds the select-device state and the selected-device state as public fields; the empty
 * constructor leaves both null until assigned.
 */
namespace Exodus.Core.States
{
    public class StateBackupFlashRestoreStates : StateCollection
    {
        public StateSelectDeviceBase SelectDevice;

        public StateBackupFlashRestoreSelectedDevice BackupFlashRestoreSelectedDevice;

        public StateBackupFlashRestoreStates()
        {
        }
    }
}
