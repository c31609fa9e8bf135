/*
 * Reads phone content into the transfer's data location as the backup step of several flows. The
 * base class drives the sequence. PrepareTransfer clears and recreates the destination, and
 * DoTransfer runs the reader on a task. FinalizeTransferStage advances the stage and wipes partial
 * data on failure, and GetExitTrigger picks completed or failed from the flag that step sets.
 */
using System;
using Exodus.Connector;
using Exodus.Core.PortIndication;
using Exodus.Types;
using ConfigurationEnums = Exodus.Types.ConfigurationEnums;

namespace Exodus.Core.States.Operations
{
    public class StateDoBackup : StateOperationBase
    {
        public static readonly Trigger DoBackupCompleted = new Trigger("StateDoBackup.DoBackupCompleted");
        public static readonly Trigger DoBackupFailed = new Trigger("StateDoBackup.DoBackupFailed");
        private bool _transactionFailed;

        /// <summary>
        /// The source side is always shown; whether the target is shown comes from the caller.
        /// </summary>
        public StateDoBackup(StateConstructionData stateConstructionData, bool showTarget)
            : base(stateConstructionData, true, showTarget)
        {
            //since this state is used in multiple flows, we need to set this by cases where autorestart is desired.
            RestartAutodetect = false;
        }

        public override void OnStateEntry()
        {
            // Skips the base entry work entirely, so autodetect, the transfer setup and screen
            // saver handling are left untouched on this path.
            if (Context.BackPressed)
            {
                //We are here after back from 'ask for deleting content if a saved data does not exist' dialog. So we go directly to the previous state
                CanLeave = true;
                GoToPreviousState();
            }
            else
                base.OnStateEntry();
        }

        protected override void PrepareTransfer()
        {
            TransferSetup transferSetup = Context.TransferSetup;
            // Old data is removed only for a single backup location or in the first stage, so a
            // second stage keeps what stage one wrote.
            if (Context.Settings.SingleBackupLocation || transferSetup.TransferStage == TransferStage.TransferStage1)
            {
                mLog.InfoFormat("{0}.PrepareTransfer - Trying to delete files in target directory. We don't want any leftovers from previous backups", GetType().Name);
                transferSetup.PhoneDataLocation.ClearDataLocation();
            }
            RecreateBackupDirectory();
        }

        private void RecreateBackupDirectory()
        {
            try
            {
                TransferSetup transferSetup = Context.TransferSetup;
                // Computer locations get no directory created here.
                if (transferSetup.PhoneDataLocation is ComputerPhoneDataLocation) 
                    return;

                String backupPath = transferSetup.PhoneDataLocation.RootPath;
                // With RootPath instance naming the full instance path is created; otherwise only
                // the root path is.
                if (transferSetup.PhoneDataLocation.InstanceNaming == PhoneDataLocation.InstanceNamingType.RootPath) 
                    backupPath = transferSetup.PhoneDataLocation.Path;

                if (!System.IO.Directory.Exists(backupPath))
                    System.IO.Directory.CreateDirectory(backupPath);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the transfer still starts even if the
                // directory could not be made.
                mLog.Error(ex);
            }
        }

        private void SetConnectedPortIndicationStatusIfSerial()
        {
            TransferSetup transferSetup = Context.TransferSetup;
            // Serial ports are marked connected only for sides this state shows.
            if (transferSetup.Source.Link.LinkType == LinkType.RS232 && ShowSource)
            {
                PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.Connected, false, IndicatedPort.SerialSource);
                
            }
            if (transferSetup.Target.Link.LinkType == LinkType.RS232 && ShowTarget)
            {
                PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.Connected, false, IndicatedPort.SerialTarget);
            }
        }

        protected override bool DoTransfer()
        {
            SetConnectedPortIndicationStatusIfSerial();
            TransferSetup transferSetup = Context.TransferSetup;
            if (transferSetup.TransferStage == TransferStage.TransferStage1)
            {
                // Stage one uses the backup-phase reader, and a failed run also records the target
                // phone in statistics.
                bool transferSuccess = TransferManager.InvokeReaderState_BackupPhase(transferSetup, Ui);
                if (!transferSuccess)
                    TransferManager.AddTargetPhoneInfo2Statistics(transferSetup);
                return transferSuccess;
            }
            return TransferManager.InvokeReaderState(transferSetup, Ui);
        }

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            TransferSetup transferSetup = Context.TransferSetup;
            // Set before the stage switch, so GetExitTrigger sees the outcome even if that switch
            // throws.
            _transactionFailed = !transactionStatus;
            if (transferSetup.TransferStage == TransferStage.TransferStage1)
            {
                // Plain backups and diagnostics finish in stage one, selected-content backups move
                // on to stage two, and any other transfer type in stage one throws.
                switch (transferSetup.TransferType)
                {
                    case TransferType.Backup:
                    case TransferType.Diagnostics:
                        break;
                    case TransferType.Backup_Selected_Content:
                        transferSetup.TransferStage = TransferStage.TransferStage2;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            if (_transactionFailed)
            {
                mLog.InfoFormat("{0}.FinalizeTransferStage - transaction failed or cancelled. Attempting to delete target PhoneDataLocation. We don't want to leave any data on the target.", GetType().Name);
                // Clears only when the location has an instance folder name; see
                // ClearPhoneDataLocation.
                ClearPhoneDataLocation();
            }
        }

        protected override Trigger GetExitTrigger()
        {
            if (_transactionFailed)
                return DoBackupFailed;
            return DoBackupCompleted;
        }

        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
            // Backups record the source side's phone.
            SaveSideSelectedPhoneInRecentlyUsedList(Side.Source);
        }
    }
}
