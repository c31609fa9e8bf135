/*
 * Carries out a backup as a StateOperationBase operation. DoTransfer passes the transfer setup, UI
 * and source file system to TransferManager's writer, and GetExitTrigger reports BackupCompleted.
 * In Mrv mode, finalization writes the phone path into the active Mrv UFD XML file. It then mounts
 * the physical drive, waits on a status file and unmounts the drive.
 */
using Exodus.Connector;
using Exodus.Types;
using UsbUserMode;

namespace Exodus.Core.States.Operations
{
    public class StateDoBackup : StateOperationBase
    {
        #region BackupCompleted trigger /////////////////////////////////////////
        public static readonly Trigger BackupCompleted = new Trigger("StateDoBackup.BackupCompleted");
        #endregion


        #region Constructors ////////////////////////////////////////////////////
        public StateDoBackup(StateConstructionData stateConstructionData, bool showTarget)
            : base(stateConstructionData, showTarget, false)
        {
        }
        #endregion        

        #region Protected methods ///////////////////////////////////////////////
        protected override void PrepareTransfer()
        {
        }

        protected override bool DoTransfer()
        {
            return TransferManager.InvokeWriterState_UFED( Context.TransferSetup, Ui, SourceFileSystem );
        }

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            // transactionStatus is not consulted, so the Mrv steps run after both successful and
            // failed transfers; in other modes finalization does nothing.
            if (Context.AppMode == ApplicationMode.Mrv)
            {
                string bkpDir = Context.TransferSetup.PhonePath;
                string path = Utils.MrvHelper.ActiveMrvXmlUfdPath;
                Utils.MrvHelper.ModifyInputBackupDir_UFD(path, bkpDir);
                // The status-file wait sits between mount and unmount, so the drive is mounted
                // only while the wait runs.
                SourceFileSystem.MountPhysicalDrive();
                SourceFileSystem.StatusFileAccessWait("FlashDriveAccessed.txt", ReportFinalizeTransferReason.BackupCompleted);
                SourceFileSystem.UnMountPhysicalDrive();
            }
        }

        protected override Trigger GetExitTrigger()
        {
            return BackupCompleted;
        }

        #endregion
    }
}
