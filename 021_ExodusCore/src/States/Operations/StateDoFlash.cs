using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Exodus.Core.Helpers;
using Exodus.Types;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core.States.Operations
{
    /// <summary>
    /// Flashing of the selected phone with the external flashing tool that its model names. The operator starts
    /// the tool, then reports whether the flash was performed and whether it solved the customer's problem; the
    /// result is committed as the transaction and the state ends with FlashingDone.
    /// </summary>
    public class StateDoFlash : StateWithUi
    {
        public static readonly Trigger FlashingDone = new Trigger("StateDoFlash.FlashingDone");

        /// <summary>
        /// Name of the model parameter that holds the path of the flashing tool.
        /// </summary>
        private const string FlashToolParameter = "FlashTool";

        public enum FailureReason
        {
            AlreadyRunning,
            CannotStartExternalProcess,
            FlashNotPerformed
        }

        public delegate void FailureDelegate(FailureReason reason, string flashingDescriptorNickName);

        private Process _externalProcess;

        public StateDoFlash(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public event MethodInvoker OnFinished;
        public event FailureDelegate OnFailure;
        public event UrsUpdater.UrsTransactionsLimitHitDelegate OnUrsTransactionsLimitHit;
        public event MethodInvoker OnAutomaticallyUpdatingUrs;
        public event MethodInvoker OnExternalProcExited;

        /// <summary>
        /// Text logged with a failed flash for the service.
        /// </summary>
        public string UrsFailureCommentInternal { get; set; }

        /// <summary>
        /// Text logged with a failed flash for the user.
        /// </summary>
        public string UrsFailureCommentUser { get; set; }

        /// <summary>
        /// The flash ends the transaction: no transfer summary follows.
        /// </summary>
        public bool FinalStateInTransaction
        {
            get { return true; }
        }

        public bool AllowBack
        {
            get { return true; }
        }

        public bool IsExternalProcessRunning
        {
            get { return _externalProcess != null && !_externalProcess.HasExited; }
        }

        /// <summary>
        /// Whether the flash was performed and solved the problem (set when the results are given).
        /// </summary>
        public bool Success { get; private set; }

        /// <summary>
        /// Starts the flashing tool of the selected model.
        /// </summary>
        public void StartFlash()
        {
            var model = Context.TransferSetup.GetSide(Side.Target).Model;
            var toolPath = model == null ? null : model.GetString(FlashToolParameter);
            var nickName = string.IsNullOrEmpty(toolPath) ? string.Empty : Path.GetFileNameWithoutExtension(toolPath);

            if (!string.IsNullOrEmpty(nickName) && Process.GetProcessesByName(nickName).Length > 0)
            {
                RaiseFailure(FailureReason.AlreadyRunning, nickName);
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(toolPath))
                {
                    throw new FileNotFoundException("The model names no flashing tool");
                }

                _externalProcess = Process.Start(toolPath);
                mLog.InfoFormat("Flashing tool {0} started", toolPath);
                if (_externalProcess != null)
                {
                    _externalProcess.EnableRaisingEvents = true;
                    _externalProcess.Exited += (sender, e) => { if (OnExternalProcExited != null) OnExternalProcExited(); };
                }
            }
            catch (Exception ex) when (ex is Win32Exception || ex is FileNotFoundException || ex is InvalidOperationException)
            {
                mLog.Error("Cannot start the flashing tool " + toolPath, ex);
                _externalProcess = null;
                RaiseFailure(FailureReason.CannotStartExternalProcess, nickName);
            }
        }

        /// <summary>
        /// The operator reports the flash as performed: the tool is closed.
        /// </summary>
        public void FlashPerformed()
        {
            CloseExternalProcess();
        }

        /// <summary>
        /// Results of a performed flash.
        /// </summary>
        public void SetSuccessfulFlashingResults(bool customerProblemSolved, string comment)
        {
            mLog.InfoFormat("Flash performed, problem solved: {0}, comment: {1}", customerProblemSolved, comment);
            CommitResults(customerProblemSolved);
        }

        /// <summary>
        /// The flash was not performed (the tool did not start or the operator said so).
        /// </summary>
        public void FlashNotPerformed(string comment)
        {
            CloseExternalProcess();
            mLog.InfoFormat("Flash not performed: {0} ({1}; {2})", comment, UrsFailureCommentInternal, UrsFailureCommentUser);
            CommitResults(false);
        }

        /// <summary>
        /// Answer to OnUrsTransactionsLimitHit.
        /// </summary>
        public void UserDecidedAboutUpdatingUrs(bool updateUrs)
        {
            if (updateUrs)
            {
                UrsUpdater.Instance.UpdateUrs(true);
            }

            RaiseFinished();
        }

        /// <summary>
        /// The operator closes the page.
        /// </summary>
        public void Dismiss()
        {
            Fire(FlashingDone);
        }

        public override void OnStateExit()
        {
            CloseExternalProcess();
            base.OnStateExit();
        }

        private void CommitResults(bool success)
        {
            Success = success;
            Statistics.CommitTransaction();

            uint pendingTransactions;
            if (UrsUpdater.TransactionsLimitHit(out pendingTransactions))
            {
                if (UrsUpdater.Enabled)
                {
                    if (OnAutomaticallyUpdatingUrs != null)
                    {
                        OnAutomaticallyUpdatingUrs();
                    }
                    UrsUpdater.Instance.UpdateUrs(true);
                }
                else if (OnUrsTransactionsLimitHit != null)
                {
                    OnUrsTransactionsLimitHit(pendingTransactions, !UrsUpdater.ExtendTransactionsLimit);
                    return;
                }
            }

            RaiseFinished();
        }

        private void CloseExternalProcess()
        {
            if (IsExternalProcessRunning)
            {
                try
                {
                    _externalProcess.CloseMainWindow();
                }
                catch (InvalidOperationException)
                {
                    // The tool exited meanwhile.
                }
            }
            _externalProcess = null;
        }

        private void RaiseFailure(FailureReason reason, string nickName)
        {
            if (OnFailure != null)
            {
                OnFailure(reason, nickName);
            }
        }

        private void RaiseFinished()
        {
            if (OnFinished != null)
            {
                OnFinished();
            }
        }
    }
}
