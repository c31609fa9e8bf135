/*
 * Runs the backup state for a disc or removable target. On entry, a CD target is checked for media
 * first, and a detection error is shown and fails the state before the base class starts any
 * transfer. Once the base transfer succeeds, removable targets are finished, while the rest are
 * burned with MediaBurner. Its progress callbacks become BurnStage events and move the shared
 * TimeEstimator singleton's timers forward: each helper finishes the previous stage and starts the
 * next. CancelRequested, set from outside, skips the burn if seen in time, suppresses the normal
 * exit trigger and sends the state home after finalization.
 */
using System;
using Exodus.Core.States;
using Exodus.Types;
using IMAPI2;
using log4net;
using Exodus.Core.Helpers;

namespace Exodus.Core.States.Operations
{
    public class StateDoBackupOnDisc : StateDoBackup
    {
        protected static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// User-facing categories that ShowError maps MediaBurner error codes onto; any code not
        /// listed there ends up as WriteFailed.
        /// </summary>
        public enum BurnError
        {
            NoMedia,
            UnsupportedMedia,
            NonBlankMedia,
            NotEnoughCapacity,
            WriteFailed
        }

        /// <summary>
        /// Reported through OnBurnProgressUpdate, one value per IMAPI2 write action handled in
        /// MediaBurner_OnBurnProgressUpdate.
        /// </summary>
        public enum BurnStage
        {
            ValidatingMedia,
            FormatingMedia,
            InitializingHardware,
            OptimizingLaserIntensity,
            WritingData,
            Finalizing,
            Completed,
            Verifying
        }

        /// <summary>
        /// Raised only when a handler is attached, because ShowError returns silently otherwise.
        /// </summary>
        public event Action<BurnError> OnShowErrorMessageBox;
        /// <summary>
        /// The float is a fraction from 0 to 1 and is nonzero only during WritingData; every other
        /// stage reports 0.
        /// </summary>
        public event Action<BurnStage, float> OnBurnProgressUpdate;

        /// <summary>
        /// Only settable from outside; reset on each entry and read by DoTransfer,
        /// FinalizeTransferStage and GetExitTrigger.
        /// </summary>
        public bool CancelRequested { private get; set; }

        public StateDoBackupOnDisc(StateConstructionData stateConstructionData) : base(stateConstructionData, false)
        {
            RestartAutodetect = true;
        }

        public override void OnStateEntry()
        {
            // Cleared on entry so a cancel from an earlier run cannot affect this one.
            CancelRequested = false;

            if (Context.TransferSetup.PhoneDataLocation is CDPhoneDataLocation)
            {
                try
                {
                    MediaBurner.DetectMedia(true);
                }
                catch (MediaBurnerException e)
                {
                    // A media failure shows the error and fires DoBackupFailed, and returning here
                    // skips base.OnStateEntry so no transfer starts.
                    ShowError(e.Error);
                    Fire(DoBackupFailed);
                    return;
                }

                TimeEstimator.Instance.TargetId = "HD-W";
                // Prepares the burn stage timers before the progress callbacks begin finishing and
                // starting them.
                TimeEstimator.Instance.InitializeBurnStages();
            }

            base.OnStateEntry();
        }

        protected override bool DoTransfer()
        {
            // A failed base transfer, or a cancel requested while it ran, skips the burn and
            // reports failure.
            if (!base.DoTransfer() || CancelRequested)
            {
                return false;
            }
            
            var transferSetup = Context.TransferSetup;
            if (transferSetup.PhoneDataLocation is RemovablePhoneDataLocation)
            {
                // In case of USB, the transfer setup was already applied to the external drive in 'base.DoTransfer()'.
                return true;
            }

            try
            {
                // The handler invokes OnBurnProgressUpdate without a null check, so it is attached
                // only when someone is listening.
                if (OnBurnProgressUpdate != null)
                {
                    MediaBurner.OnBurnProgressUpdate += MediaBurner_OnBurnProgressUpdate;
                }

                // In case of CD/DVD, need to burn the transfer setup.
                MediaBurner.Burn(transferSetup.PhoneDataLocation.Path, "Kiosk", null);
                return true;
            }
            catch (MediaBurnerException e)
            {
                // Burn errors become a message box and a false result instead of propagating.
                ShowError(e.Error);
                return false;
            }
            finally
            {
                // Removing a handler that was never added is harmless for C# events; doing it here
                // keeps the handler from staying attached after this burn.
                MediaBurner.OnBurnProgressUpdate -= MediaBurner_OnBurnProgressUpdate;
            }
        }

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            try
            {
                // Eject failures are swallowed so base finalization and the cancel handling below
                // still run.
                if (Context.TransferSetup.PhoneDataLocation is CDPhoneDataLocation)
                {
                    MediaBurner.EjectMedia();
                }
            }
            catch (MediaBurnerException) { }
            
            base.FinalizeTransferStage(transactionStatus);

            // On cancel the state is allowed to leave and goes home directly; GetExitTrigger
            // returns null in this case so the base exit trigger is not used.
            if (CancelRequested)
            {
                CanLeave = true;
                GoHome();
            }
        }

        protected override Trigger GetExitTrigger()
        {
            return CancelRequested ? null : base.GetExitTrigger();
        }

        private void MediaBurner_OnBurnProgressUpdate(IMAPI2.Interop.BurnData burnData)
        {
            // Defaults; progress stays 0 for every action except WritingData.
            var burnStage = BurnStage.WritingData;
            var progress = 0f;
            switch (burnData.currentAction)
            {
                case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_VALIDATING_MEDIA:
                    burnStage = BurnStage.ValidatingMedia;
                    EnterBurnInitStage();
                    break;
                case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_FORMATTING_MEDIA:
                    burnStage = BurnStage.FormatingMedia;
                    EnterBurnInitStage();
                    break;
                case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_INITIALIZING_HARDWARE:
                    burnStage = BurnStage.InitializingHardware;
                    EnterBurnInitStage();
                    break;
                case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_CALIBRATING_POWER:
                    burnStage = BurnStage.OptimizingLaserIntensity;
                    EnterBurnInitStage();
                    break;
                case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA:
                    burnStage = BurnStage.WritingData;
                    // Example: startLba 1000, lastWrittenLba 1500, sectorCount 2000 gives 500 /
                    // 2000 = 0.25, and DataDone becomes a quarter of TotalData. A non-positive
                    // block count or sector count gives 0, which also avoids dividing by zero.
                    long progressBlocks = burnData.lastWrittenLba - burnData.startLba;
                    if (progressBlocks > 0 && burnData.sectorCount > 0)
                    {
                        progress = (float)progressBlocks / burnData.sectorCount;
                    }
                    else
                    {
                        progress = 0;
                    }
                    EnterBurningStage();
                    TimeEstimator.Instance.BurningStage.DataDone = (ulong)(TimeEstimator.Instance.BurningStage.TotalData * progress);
                    break;
                case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_FINALIZATION:
                    burnStage = BurnStage.Finalizing;
                    EnterBurnFinalizeStage();
                    break;
                case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_COMPLETED:
                    burnStage = BurnStage.Completed;
                    CompleteAllBurnStages();
                    break;
                // Verifying is reported without touching any timer.
                case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_VERIFYING:
                    burnStage = BurnStage.Verifying;
                    break;
                // Unrecognised actions raise no event at all.
                default:
                    return;
            }
            OnBurnProgressUpdate(burnStage, progress);
        }

        /// <summary>
        /// The IsRunning checks make each helper idempotent, so repeated callbacks for the same
        /// action do not restart a timer.
        /// </summary>
        private void EnterBurnInitStage()
        {
            
            if (TimeEstimator.Instance.BurnPreInitStage.IsRunning)
            {
                TimeEstimator.Instance.BurnPreInitStage.Finish();
            }

            if (!TimeEstimator.Instance.BurnInitStage.IsRunning)
            {
                TimeEstimator.Instance.BurnInitStage.Start();
            }
        }

        private void EnterBurningStage()
        {
            if (TimeEstimator.Instance.BurnInitStage.IsRunning)
            {
                TimeEstimator.Instance.BurnInitStage.Finish();
            }
            if (!TimeEstimator.Instance.BurningStage.IsRunning)
            {
                TimeEstimator.Instance.BurningStage.Start();
            }
        }

        private void EnterBurnFinalizeStage()
        {
            if (TimeEstimator.Instance.BurningStage.IsRunning)
            {
                TimeEstimator.Instance.BurningStage.Finish();
            }

            if (!TimeEstimator.Instance.BurnFinalizeStage.IsRunning)
            {
                TimeEstimator.Instance.BurnFinalizeStage.Start();
            }
        }

        /// <summary>
        /// Only the finalize timer is stopped here; the earlier timers are left in whatever state
        /// they are in.
        /// </summary>
        private void CompleteAllBurnStages()
        {
            if (TimeEstimator.Instance.BurnFinalizeStage.IsRunning)
            {
                TimeEstimator.Instance.BurnFinalizeStage.Finish();
            }
        }
        
        private void ShowError(Error error)
        {
            if (OnShowErrorMessageBox == null)
            {
                return;
            }

            // Starts as WriteFailed so any error code not matched below still produces a message.
            var burnError = BurnError.WriteFailed;
            switch (error)
            {
                case Error.ERROR_NO_MEDIA: 
                    burnError = BurnError.NoMedia;
                    break;
                case Error.ERROR_MEDIA_UNSUPPORTED:
                    burnError = BurnError.UnsupportedMedia;
                    break;
                case Error.ERROR_MEDIA_NOT_BLANK:
                    burnError = BurnError.NonBlankMedia;
                    break;
                case Error.ERROR_INSUFFICIENT_MEDIA_CAPACITY: 
                    burnError = BurnError.NotEnoughCapacity;
                    break;
                case Error.ERROR_NONE:
                case Error.ERROR_WRITE_FAILED:
                    burnError = BurnError.WriteFailed;
                    break;
            }
            OnShowErrorMessageBox(burnError);
        }
    }
}
