/*
 * Runs a batch of automatic diagnostics actions on a device through one executor picked from a
 * fixed, ordered chain. PrepareTransfer sets Done as the default exit trigger and wires the phone
 * manager to the operation side, the UI and the diagnostics callback. DoTransfer fetches the
 * actions, runs the first executor that accepts them, and turns the returned status and two flags
 * into an exit trigger. The retry callbacks handed to the executors show host-side message boxes
 * and set those flags, the BP node result and the exit trigger, and DoTransfer reads that state
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Connector;
using Exodus.Types;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Core.Helpers;
using System.Collections.ObjectModel;
using log4net;

namespace Exodus.Core.States.Diagnostics
{
    public class StateRunAutomaticActions2Data : StateBase.StateConstructionData
    {
        /// <summary>
        /// Called at transfer time; each tuple pairs an action with the result object whose
        /// OperationResult parameters are read back after execution.
        /// </summary>
        public readonly Func<IList<Tuple<AtomicAction, AtomicActionResult>>> GetActions;
        /// <summary>
        /// Receives the status whenever the state routes itself to Failed.
        /// </summary>
        public readonly Action<BPNodeResultStatusEnum> SetBpNodeResult;
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;
        public readonly IDiagCallback DiagCallback;
        /// <summary>
        /// Side whose phone model and initialization the state uses.
        /// </summary>
        public readonly Side OperationSide;

        public StateRunAutomaticActions2Data(StateBase.StateConstructionData baseData, Func<IList<Tuple<AtomicAction, AtomicActionResult>>> getActions,Action<BPNodeResultStatusEnum> setBpNodeResult, IDiagnosticsPhoneManager diagnosticsPhoneManager, IDiagCallback diagCallback, Side Side) 
            : base(baseData)
        {
            this.GetActions = getActions;
            this.SetBpNodeResult = setBpNodeResult;
            this.DiagnosticsPhoneManager = diagnosticsPhoneManager;
            this.DiagCallback = diagCallback;
            this.OperationSide = Side;
        }
    }

    public class StateRunAutomaticActions2 : Operations.StateOperationBase
    {
        public static readonly Trigger Done = new Trigger("StateRunAutomaticActions2.Done");
        public static readonly Trigger Failed = new Trigger("StateRunAutomaticActions2.Failed");
        public static readonly Trigger Abort = new Trigger("StateRunAutomaticActions2.Abort");
   
        private readonly Func<IList<Tuple<AtomicAction, AtomicActionResult>>> _getActions;
        private readonly Action<BPNodeResultStatusEnum> _setBpNodeResultAction;
        private readonly IDiagnosticsPhoneManager _diagnosticsPhoneManager;
        private readonly IDiagCallback _diagCallback;

        private readonly IEnumerable<IActionExecutor> _actionExecutors;
        private readonly Side _side;

        /// <summary>
        /// Set to Done in PrepareTransfer and overwritten during DoTransfer; GetExitTrigger returns
        /// it as is.
        /// </summary>
        private Trigger _exitTrigger;
        /// <summary>
        /// Every prompt overwrites this flag, so only the answer to the last prompt counts.
        /// </summary>
        private bool _userAbortedOperation;
        /// <summary>
        /// Set when the user skips a failed flash, which forces the Failed trigger.
        /// </summary>
        private bool _criticalActionFailed;
        
        public StateRunAutomaticActions2(StateRunAutomaticActions2Data data)
            : base(data, true, false, false)
        {
            _getActions = data.GetActions;
            _setBpNodeResultAction = data.SetBpNodeResult;
            _diagnosticsPhoneManager = data.DiagnosticsPhoneManager;
            _diagCallback = data.DiagCallback;
            _side = data.OperationSide;

            // Order matters because DoTransfer uses the first executor whose CanExecute accepts
            // the action list, so the catch-all CommonExecutor stays last. If none accepts, First
            // throws InvalidOperationException, and DoTransfer's catch turns that into
            // OtherException and the Failed trigger.
            _actionExecutors = new IActionExecutor[]
            {
                new QA_SkipExecutor(
                    new PostActionExecutor(
                        new ExecutorWithRetry(
                            new FlashExecutor(_diagnosticsPhoneManager, DiagnosticsContract.BackupFlashRestore.Id, DiagnosticsContract.BackupFlashRestore.In.FileIdList),
                            ShouldRetryBackupFlashRestore),
                        DiagnosticsContract.BackupFlashRestore.Out.FlashStatus,
                        status => OnFlashFinished(status)),
                    Context.Settings.QA_SkipFlashing,
                    DiagnosticsContract.BackupFlashRestore.Id,
                    DiagnosticsContract.BackupFlashRestore.Out.FlashStatus),
                new QA_SkipExecutor(
                    new PostActionExecutor(
                        new ExecutorWithRetry(
                            new FlashExecutor(_diagnosticsPhoneManager, DiagnosticsContract.Flashing.Id, DiagnosticsContract.Flashing.In.FileIdList),
                            ShouldRetryFlash),
                        DiagnosticsContract.Flashing.Out.FlashStatus,
                        status => OnFlashFinished(status)),
                    Context.Settings.QA_SkipFlashing,
                    DiagnosticsContract.Flashing.Id,
                    DiagnosticsContract.Flashing.Out.FlashStatus),
                new DiagnosticsInfoExecutor(() => Context.TransferSetup.GetSide(_side).Model),
                new IsContentPresentExecutor(() => ContentPackHelper.Firmwares, () => ContentPackHelper.PRLFiles), 
                new TransactionAuditExecutor(Context.Settings),
                new ExecutorWithRetry(new PrlExecutor(_diagnosticsPhoneManager), ShouldRetryCommon),
                new QA_SkipExecutor(
                    // @HACK:
                    // PostFactoryResetAction before ReadData action caused AccessViolationException inside PhoneManagerLib
                    // but it works fine it this case, so just calling it before ProtocolStart

                    new PostActionExecutor(
                        new ExecutorWithRetry(
                            new ExtendedCommonExecutor(_diagnosticsPhoneManager, DiagnosticsContract.FactoryReset.Id),
                            ShouldRetryCommon),
                        DiagnosticsContract.FactoryReset.Out.Wiped,
                        status => OnFactoryResetFinished(status)),
                   Context.Settings.QA_SkipHardReset,
                   DiagnosticsContract.FactoryReset.Id,
                   DiagnosticsContract.FactoryReset.Out.Wiped),
                //
                // @HACK:
                // PostFactoryResetAction after first ProtocolStart
                //
                // FactoryReset can also be executed by CommonExecutor, but in that case we need to execute ProtocolStart twice
                //
                new QA_SkipExecutor(
                    new ExecutorWithRetry(
                        new ExtendedCommonExecutor(_diagnosticsPhoneManager, DiagnosticsContract.Wipe.Id),
                        ShouldRetryCommon),
                    Context.Settings.QA_SkipHardReset,
                    DiagnosticsContract.Wipe.Id,
                    DiagnosticsContract.Wipe.Out.WipeResults),
                new ExecutorWithRetry(new CommonExecutor(_diagnosticsPhoneManager), ShouldRetryCommon)
            };

            RestartAutodetect = false;
        }

        /// <summary>
        /// Exceptions are never retried; they are logged and route to Failed. Only ConnectionError
        /// and NoSpaceError ask the user, and those return true only when Retry is pressed. Every
        /// other status returns false without a prompt.
        /// </summary>
        private bool ShouldRetryCommon(IList<Tuple<AtomicAction, AtomicActionResult>> actions, BPNodeResultStatusEnum status, Exception ex)
        {
            if (ex != null)
            {
                OnException(BPNodeResultStatusEnum.OtherException, ex);
                return false;
            }

            switch (status)
            {
                case BPNodeResultStatusEnum.ConnectionError:
                    return ShowMessage(Strings.Abort, Strings.HandsetConnectionError, true, false,
                                           _diagnosticsPhoneManager.GetFailHelp(status));
                case BPNodeResultStatusEnum.NoSpaceError:
                    return ShowMessage(Strings.Abort, Strings.NoSpaceForDiagClient, true, false, null);
            }

            return false;
        }

        /// <summary>
        /// Missing or outdated content ends the action with a message that offers only the Abort
        /// button. Because abortOnCancel is true and Retry is not offered, the user-abort flag gets
        /// set unless the dialog returns the retry key. A status of Success whose flash status
        /// parameter is Failure offers Retry or Skip, and everything else falls through to
        /// ShouldRetryCommon.
        /// </summary>
        private bool ShouldRetryFlash(IList<Tuple<AtomicAction, AtomicActionResult>> actions, BPNodeResultStatusEnum status, int paramCode, Exception ex)
        {
            if (ex is ExecutorWithContent.MaintenanceFileMissingException)
            {
                ShowMessage(Strings.Abort, Strings.MaintenanceFilesDownloadFailure, false, true);
                OnException(BPNodeResultStatusEnum.MissingFilesError, ex);
                return false;
            }

            if (ex is ExecutorWithContent.MissingOrInvalidContentIdException)
            {
                ShowMessage(Strings.Abort, Strings.MaintenanceFilesNotUpToDate, false, true);
                OnException(BPNodeResultStatusEnum.ContentMismatchError, ex);
                return false;
            }

            // Example: status Success, the flash status parameter at Failure, and the user
            // pressing Skip give shouldRetry false, so _criticalActionFailed becomes true and no
            // retry happens.
            if (status == BPNodeResultStatusEnum.Success && IsParamFailed(actions, paramCode))
            {
                bool shouldRetry = ShowMessage(Strings.Skip, Strings.HandsetFlashingError, true, false);
                _criticalActionFailed = !shouldRetry;
                return shouldRetry;
            }

            return ShouldRetryCommon(actions, status, ex);
        }

        /// <summary>
        /// Binds ShouldRetryFlash to the backup/flash/restore status parameter so it matches the
        /// callback shape that takes actions, status and exception.
        /// </summary>
        private bool ShouldRetryBackupFlashRestore(IList<Tuple<AtomicAction, AtomicActionResult>> actions, BPNodeResultStatusEnum status, Exception ex)
        {
            return ShouldRetryFlash(actions, status, DiagnosticsContract.BackupFlashRestore.Out.FlashStatus, ex);
        }

        /// <summary>
        /// Same binding, but it checks the plain flashing status parameter.
        /// </summary>
        private bool ShouldRetryFlash(IList<Tuple<AtomicAction, AtomicActionResult>> actions, BPNodeResultStatusEnum status, Exception ex)
        {
            return ShouldRetryFlash(actions, status, DiagnosticsContract.Flashing.Out.FlashStatus, ex);
        }

        /// <summary>
        /// Returns true only when Retry was offered and pressed. With abortOnCancel, any other key
        /// marks a user abort; without it, the abort flag is cleared.
        /// </summary>
        private bool ShowMessage(string cancelBtnText, string txtError, bool showRetry, bool abortOnCancel, HelpProvider helpProvider = null)
        {
            VirtualKey keyPressed = ShowMessage(cancelBtnText, Strings.Diagnostics, txtError, showRetry, helpProvider);

            _userAbortedOperation = abortOnCancel && (keyPressed != VirtualKey.DiagnosticsRetry);

            return showRetry && keyPressed == VirtualKey.DiagnosticsRetry;
        }

        /// <summary>
        /// The retry button, when present, comes first; the cancel button always maps to
        /// DiagnosticsSkip, and the box is always shown on the host side.
        /// </summary>
        private VirtualKey ShowMessage(string cancelBtnText, string title, string textMessage, bool showRetry, HelpProvider helpProvider = null)
        {
            var buttons = new Collection<ButtonInfo>();
            if (showRetry)
            {
                buttons.Add(new ButtonInfo(new UIString(Strings.Retry), VirtualKey.DiagnosticsRetry));
            }
            buttons.Add(new ButtonInfo(new UIString(cancelBtnText), VirtualKey.DiagnosticsSkip));
            return Ui.ShowMessageBox(Side.Host, new UIString(title), new UIString(textMessage), buttons.ToArray(), helpProvider);
        }

        /// <summary>
        /// The wait-for-flashing notice is skipped only when flashing succeeded and the model's
        /// SkipPostFlashInstructions value is 1; a failure, or a value of 0, still shows it.
        /// </summary>
        private void OnFlashFinished(ResultStatusEnum status)
        {
            IPhoneModel model = Context.TransferSetup.GetSide(_side).Model;
            if (!(status == ResultStatusEnum.Success &&
                model.GetInt("SkipPostFlashInstructions") == 1))
            {
                ShowMessage(Strings.Finished, Strings.Flashing, Strings.WaitForFlashing, false);
            }
        }

        /// <summary>
        /// Nothing is shown after a failed reset; on success, a RestartManuallyAfterFR value of 1
        /// on the model picks the manual-restart wording.
        /// </summary>
        private void OnFactoryResetFinished(ResultStatusEnum status)
        {
            if (status != ResultStatusEnum.Success)
            {
                return;
            }

            IPhoneModel model = Context.TransferSetup.GetSide(_side).Model;
            bool manualRestart = model.GetInt("RestartManuallyAfterFR") == 1;
            string message = manualRestart ? Strings.WaitForHardReset_ManualRestart : Strings.WaitForHardReset;

            ShowMessage(Strings.Finished, Strings.FactoryReset, message, false);
        }

        /// <summary>
        /// Flattens the parameters of every action result and takes the one keyed by paramCode. A
        /// missing parameter counts as not failed, and SingleOrDefault throws if more than one
        /// result carries that key.
        /// </summary>
        private static bool IsParamFailed(IEnumerable<Tuple<AtomicAction, AtomicActionResult>> actions, int paramCode)
        {
            var flashingResult = actions.SelectMany(r => r.Item2.OperationResult.Parameters).
                Where(p => p.Key == paramCode).
                Select(p => p.Value).
                SingleOrDefault();

            return flashingResult != null && flashingResult.ResultStatus == ResultStatusEnum.Failure;
        }

        #region StateOperationBase Members

        /// <summary>
        /// Sets Done as the default that DoTransfer and the retry callbacks may override. The phone
        /// manager is initialized for the operation side before the UI and the callback are handed
        /// to it.
        /// </summary>
        protected override void PrepareTransfer()
        {
            _exitTrigger = Done;
            
            _diagnosticsPhoneManager.EnsureInitialization(Context.TransferSetup, _side);
            _diagnosticsPhoneManager.SetUserInteraction(Ui);
            _diagnosticsPhoneManager.SetDiagCallback(_diagCallback);
        }

        protected override bool DoTransfer()
        {
            try
            {
                // Fetched fresh on every call rather than at construction.
                var actions = _getActions();

                var actionList = actions.Select(d => d.Item1).ToList();
                var executor = _actionExecutors.First(e => e.CanExecute(actionList));

                // Cleared right before Execute, so only answers given during this run count.
                _userAbortedOperation = false;
                _criticalActionFailed = false;
                var result = executor.Execute(actions);

                bool success = result == BPNodeResultStatusEnum.Success;
                if( !success)
                {
                    // A non-success status is reported to the BP node and routes to Failed.
                    PrepareTrigger(result, Failed);
                }

                // Precedence follows the order of checks: a critical failure beats a user abort,
                // which beats the Failed or Done set earlier.
                if (_userAbortedOperation)
                {
                    _exitTrigger = Abort;
                }

                if (_criticalActionFailed)
                {
                    // If there is no Failed subscriber, the test is considered to be passed.
                    // For those critical actions which we don't want to be passed,
                    // set exit trigger manually here. (eg. Concord preloader flashing failure)
                    _exitTrigger = Failed;
                }

                // The return value reflects only the executor's status, so a critical failure can
                // exit through Failed while this still returns true.
                return success;
            }
            catch (Exception ex)
            {
                // Also covers the no-matching-executor case thrown by First.
                OnException(BPNodeResultStatusEnum.OtherException, ex);
                return false;
            }
        }

        /// <summary>
        /// Logs the exception, then reports the given status and selects Failed.
        /// </summary>
        private void OnException(BPNodeResultStatusEnum status, Exception ex)
        {
            mLog.Error(ex);
            PrepareTrigger(status, Failed);
        }

        private void PrepareTrigger(BPNodeResultStatusEnum statusToSet, Trigger trigger)
        {
            // The status goes out at once, whether or not the state later leaves through this
            // trigger.
            _setBpNodeResultAction(statusToSet);
            // This trigger will be executed only if state has exit handler for this trigger
            _exitTrigger = trigger;
        }

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            // No-op(Diagnostics mode).
        }

        /// <summary>
        /// Returns Done unless DoTransfer or a retry callback chose Failed or Abort.
        /// </summary>
        protected override Trigger GetExitTrigger()
        {
            return _exitTrigger;
        }

        protected override void RestoreFakingConfiguration()
        {
            // No-op (Diagnostics).
        }


        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
        }

        #endregion
    }
}
