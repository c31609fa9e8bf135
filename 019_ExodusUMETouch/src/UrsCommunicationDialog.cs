/*
 * Asks the operator to send pending transactions to the server, or just ping it when none are
 * pending, once a transaction or time limit is reached. Exactly one of SetTransactionLimit or
 * SetTimeLimit must be called, once, before the dialog is used, because that is where
 * InitializeComponent runs and the updater control is wired and connected. Start raises
 * PositiveAnswer and locks the controls, and the updater control's success or failure event then
 * switches the buttons. Cancel and Exit disconnect the updater, store the don't-ask choice in
 * UrsUpdater when allowed, and close.
 */
using System;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;
using Exodus.Connector;
using Exodus.Core;
using MethodInvoker = Zalvetor.Exodus.Utilities.MethodInvoker;

namespace Exodus.UMETouch
{
    public partial class UrsCommunicationDialog : LightboxDialog
    {
        /// <summary>
        /// Selects the message text, the checkbox caption and which UrsUpdater flag receives the
        /// checkbox state.
        /// </summary>
        private enum Cause
        {
            TransactionLimit,
            TimeLimit
        }

        private Cause _cause;
        /// <summary>
        /// When false the checkbox is hidden and its state is never written on exit.
        /// </summary>
        private bool _allowDontBugMe;
        /// <summary>
        /// True only for a time-limit prompt with zero pending transactions; it switches the start
        /// button to the ping caption and the message to the no-transactions text.
        /// </summary>
        private bool _justPing;

        /// <summary>
        /// After success Exit is the only way out, so Cancel and the don't-ask choice are removed.
        /// </summary>
        private void ursUpdaterControl_UpdateOrPingSucceeded()
        {
            buttonExit.Visible = true;
            buttonCancel.Visible = false;
            checkboxDontAsk.Visible = false;
            SaveSettingsOnUpdateFinished();
        }

        /// <summary>
        /// Undoes the locking done in buttonStart_Click so the operator can retry or cancel.
        /// </summary>
        private void ursUpdaterControl_UpdateOrPingFailed()
        {
            buttonStart.Enabled = true;
            buttonCancel.Enabled = true;
            checkboxDontAsk.Enabled = true;
            SaveSettingsOnUpdateFinished();
        }

        public void SetTransactionLimit(uint pendingTransactions, bool allowDontBugMe)
        {
            // For a uint this rejects only zero, so a transaction-limit prompt always has
            // something to send.
            if (pendingTransactions < 1)
                throw new ArgumentOutOfRangeException("pendingTransactions", "Pending transactions must exist");

            _cause = Cause.TransactionLimit;
            Initialize(allowDontBugMe);
            labelCause.Text = String.Format(Strings.UrsCommunicationDialog_Cause_TransactionLimit,
                                            pendingTransactions);
            checkboxDontAsk.Text = Strings.UrsCommunicationDialog_DontBugMeTransactions;
        }

        public void SetTimeLimit(uint pendingTransactions, uint daysPassed, bool allowDontBugMe)
        {
            _cause = Cause.TimeLimit;
            // Must be set before Initialize, which reads it to pick the start button caption.
            _justPing = pendingTransactions == 0;
            Initialize(allowDontBugMe);


            String message = "";
            if (_justPing)
            {
                message = String.Format(Strings.UrsCommunicationDialog_Cause_TimeLimit_NoTransactions,
                                        daysPassed);
            }
            else
            {
                message = String.Format(Strings.UrsCommunicationDialog_Cause_TimeLimit,
                                        daysPassed,
                                        pendingTransactions);
            }

            const uint maximumDays = 10 * 365;

            // Beyond ten years, everything up to and including the first period is dropped, so "X.
            // Y" becomes " Y"; with no period IndexOf gives -1, the start index is 0 and the whole
            // text stays.
            if (daysPassed > maximumDays)
            {
                message = message.Substring(message.IndexOf('.') + 1);
            }

            labelCause.Text = message;
            checkboxDontAsk.Text = Strings.UrsCommunicationDialog_DontBugMeTime;
        }

        private void Initialize(bool allowDontBugMe)
        {
            InitializeComponent();
            _allowDontBugMe = allowDontBugMe;
            checkboxDontAsk.Visible = _allowDontBugMe;

            buttonStart.Text = _justPing ? Strings.UrsCommunicationDialog_ButtonPing : Strings.UrsCommunicationDialog_ButtonUpdate;

            ursUpdaterControl.UpdateOrPingFailed += ursUpdaterControl_UpdateOrPingFailed;
            ursUpdaterControl.UpdateOrPingSucceeded += ursUpdaterControl_UpdateOrPingSucceeded;

            ursUpdaterControl.ConnectToUpdater();
        }

        public event MethodInvoker PositiveAnswer;
        public event MethodInvoker NegativeAnswer;

        /// <summary>
        /// Controls stay locked until the updater control reports success or failure.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            buttonStart.Enabled = false;
            buttonCancel.Enabled = false;
            checkboxDontAsk.Enabled = false;

            if (PositiveAnswer != null)
                PositiveAnswer();
        }

        private void SaveSettingsOnUpdateFinished()
        {
            // Both outcomes of a time-limit run clear ExtendTimeLimit; a transaction-limit run
            // leaves its flag alone.
            if (_cause == Cause.TimeLimit)
                UrsUpdater.ExtendTimeLimit = false;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (NegativeAnswer != null)
                NegativeAnswer();

            SaveSettingsValuesOnExit();
            Close();
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            SaveSettingsValuesOnExit();
            Close();
        }

        /// <summary>
        /// Used by both Exit and Cancel. When an update has already finished, this runs afterwards,
        /// so with the checkbox allowed its state is the value that stays in the flag.
        /// </summary>
        private void SaveSettingsValuesOnExit()
        {
            ursUpdaterControl.DisconnectFromUpdater();
            if (!_allowDontBugMe)
                return;

            if (_cause == Cause.TimeLimit)
                UrsUpdater.ExtendTimeLimit = checkboxDontAsk.Checked;
            else if (_cause == Cause.TransactionLimit)
                UrsUpdater.ExtendTransactionsLimit = checkboxDontAsk.Checked;
        }
    }
}
