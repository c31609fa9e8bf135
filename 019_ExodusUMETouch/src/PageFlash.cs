/*
 * Guides the operator through running an external flashing tool and records the outcome. Start
 * minimizes the main window and asks the state to launch the tool. The operator then reports the
 * flash as performed or not performed, and must confirm first if the tool is still running. A
 * performed flash leads to a solved or unsolved choice plus a comment sent through
 * SetSuccessfulFlashingResults. A failure or not-performed flash instead opens a comment box whose
 * text goes to FlashNotPerformed when Finish is pressed. At each step, navigation buttons are
 * swapped in and out of the owner's left and right areas and dispatched by reference in
 * HandleNavigationButton.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using Exodus.Connector;
using Exodus.Controls.MetaData;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.States.Operations;
using Exodus.Types;
using Exodus.UMETouch.Properties;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;
using Zalvetor.Exodus.Utilities.Events;
using MethodInvoker = Zalvetor.Exodus.Utilities.MethodInvoker;

namespace Exodus.UMETouch
{
    public partial class PageFlash : UIPageBase
    {
        /// <summary>
        /// HandleNavigationButton matches these by reference, so each must be the same instance
        /// that was added to the owner.
        /// </summary>
        readonly ButtonMetadata buttonStart;
        readonly ButtonMetadata buttonCancel;
        readonly ButtonMetadata buttonFinish;

        readonly ButtonMetadata buttonSendInformation;

        readonly ButtonMetadata buttonMinimize;
        readonly ButtonMetadata buttonFlashPerformed;
        readonly ButtonMetadata buttonFlashNotPerformed;

        /// <summary>
        /// Null until the operator picks success or failure, or a not-performed flash sets it to
        /// false; OnSendInformation_Click reads its value.
        /// </summary>
        bool? _customerProblemSolved;
        /// <summary>
        /// Decides whether Finish reports a not-performed flash; every failure path clears it and
        /// only OnFlashPerformed sets it again.
        /// </summary>
        bool mIsFlashPerformed = true;
        /// <summary>
        /// Set by any failure and not cleared anywhere in this class, so a later finish event keeps
        /// the error text instead of showing the dismiss prompt.
        /// </summary>
        bool _failure;

        /// <summary>
        /// Window state captured just before minimizing; while it is null, RestoreFormWindowSate
        /// does nothing.
        /// </summary>
        WindowState? _originalWindowState = null;

        public PageFlash(MainWindow owner, StateDoFlash state)
            : base(owner, state)
        {
            InitializeComponent();

            buttonStart = new ButtonMetadata("buttonStart", Strings.PageFlash_buttonStartText);
            // The label reads Finish only when this is the last state in the transaction,
            // otherwise Next.
            buttonFinish = new ButtonMetadata("buttonFinish", State.FinalStateInTransaction? Strings.PageFlash_buttonFinishText : Strings.UIPageBase_Next);
            buttonCancel = new ButtonMetadata("buttonCancel", DataSource.GetString(StringId.TouchCancel));

            buttonMinimize = new ButtonMetadata("buttonMinimize", Strings.PageFlash_buttonMinimizeText);
            buttonFlashPerformed = new ButtonMetadata("buttonFlashPerformed", Strings.PageFlash_buttonFlashPerformedText);
            buttonFlashNotPerformed = new ButtonMetadata("buttonFlashNotPerformed", Strings.PageFlash_buttonFlashNotPerformedText);

            buttonSendInformation = new ButtonMetadata("buttonSendInfo", Strings.PageFlash_SendInfo_Text);
        }

        private StateDoFlash State { get { return (StateDoFlash)_state; } }

        public override void ConnectToState()
        {
            base.ConnectToState();

            State.OnFinished += new MethodInvoker(State_OnFinished);
            State.OnFailure += new StateDoFlash.FailureDelegate(State_OnFailure);
            State.OnUrsTransactionsLimitHit += new UrsUpdater.UrsTransactionsLimitHitDelegate(State_OnUrsTransactionsLimitHit);
            State.OnAutomaticallyUpdatingUrs += new MethodInvoker(State_OnAutomaticallyUpdatingUrs);
            State.OnExternalProcExited += State_OnExternalProcExited;

            // The updater control is connected right away but stays hidden until an automatic
            // update starts.
            ursUpdaterControl.ConnectToUpdater();
            ursUpdaterControl.Visible = false;

            // Failure comment texts are handed to the state on every connect, before any flash can
            // start.
            State.UrsFailureCommentInternal = Strings.PageFlash_UrsFailureCommentInternal;
            State.UrsFailureCommentUser = Strings.PageFlash_UrsFailureCommentUser;

            pictureModel.Image = State.Context.TransferSetup.GetPhoneImage(Side.Input);

            labelModelName.Text = GetDeviceCaption(Side.Input, true);

            labelInfo.Text = String.Format(Strings.PageFlash_Info, Strings.PageFlash_buttonStartText);

            // Resets the result area on every connect, so a revisit starts with no result, an
            // empty comment, and hidden success and failure buttons.
            _customerProblemSolved = null;
            pictureResult.Visible = false;
            textBoxComment.Text = "";
            tableLayoutPanel.Visible = false;
            buttonSuccess.Enabled = false;
            buttonSuccess.Visible = false;
            buttonFailure.Enabled = false;
            buttonFailure.Visible = false;

            ShowStartButton = false;

           _owner.AddRightControl(buttonStart);
            // The left side offers Back when the state allows it, otherwise Cancel; OnStart_Click
            // removes whichever one the same test chose.
            _owner.AddLeftControl(State.AllowBack ? buttonBack : buttonCancel);

            _owner.Caption = FormatStandardCaption(Strings.PageFlash_Caption, Side.Output);

            ForceRefresh();
        }

        public override void DisconnectFromState()
        {
            base.DisconnectFromState();

            State.OnFinished -= new MethodInvoker(State_OnFinished);
            State.OnFailure -= new StateDoFlash.FailureDelegate(State_OnFailure);
            State.OnUrsTransactionsLimitHit -= new UrsUpdater.UrsTransactionsLimitHitDelegate(State_OnUrsTransactionsLimitHit);
            State.OnAutomaticallyUpdatingUrs -= new MethodInvoker(State_OnAutomaticallyUpdatingUrs);
            State.OnExternalProcExited -= State_OnExternalProcExited;

            ursUpdaterControl.DisconnectFromUpdater();
        }

        private void OnStart_Click()
        {
            _owner.RemoveRightControl(buttonStart);
            _owner.RemoveLeftControl(State.AllowBack ? buttonBack : buttonCancel);
            _owner.AddRightControl(buttonMinimize);
            _owner.AddRightControl(buttonFlashPerformed);
            _owner.AddRightControl(buttonFlashNotPerformed);

            labelInfo.Text = String.Format(Strings.PageFlash_Info_ExternalRunning, buttonMinimize.Text, 
                                                                                    buttonFlashPerformed.Text, 
                                                                                    buttonFlashNotPerformed.Text);

            ForceRefresh();

            // The previous window state is saved before the tool starts, so a failure or process
            // exit can restore it.
            MinimizeFormWindowState();

            State.StartFlash();
        }

        private void State_OnFinished()
        {
            // The dismiss prompt is skipped after a failure so that the error message stays
            // visible; Finish is added in both cases.
            if(!_failure)
            labelInfo.Text = Strings.PageFlash_Info_Dismiss;
            _owner.AddRightControl(buttonFinish);

            ForceRefresh();            
        }

        /// <summary>
        /// Shows the red mark and a reason-specific message, restores the window, and removes the
        /// three in-progress buttons. Only a start failure opens the comment box and Finish here;
        /// the not-performed path opens them in OnFlashNotPerformed, and AlreadyRunning adds
        /// neither.
        /// </summary>
        private void State_OnFailure(StateDoFlash.FailureReason reason, string flashingDescriptorNickName)
        {
            _failure = true;
            pictureResult.Image = Resources.red_x;
            pictureResult.Visible = true;

            switch (reason)
            {
                case StateDoFlash.FailureReason.AlreadyRunning:
                    labelInfo.Text = String.Format(Strings.PageFlash_Error_ExternalAlreadyRunning, flashingDescriptorNickName);
                    break;

                case StateDoFlash.FailureReason.CannotStartExternalProcess:
                    labelInfo.Text = String.Format(Strings.PageFlash_Error_ExternalFailedToStart, flashingDescriptorNickName);

                    OpenCommentTextBoxOnFaliour();
                    break;
                case StateDoFlash.FailureReason.FlashNotPerformed:
                    labelInfo.Text = Strings.PageFlash_Error_UserSelectedFlashNotPerformed;
                    break;

                default:
                    // Any other reason throws before the window is restored or the buttons are
                    // removed.
                    throw new ArgumentOutOfRangeException("reason");
            }

            RestoreFormWindowSate();

            _owner.RemoveRightControl(buttonMinimize);
            _owner.RemoveRightControl(buttonFlashPerformed);
            _owner.RemoveRightControl(buttonFlashNotPerformed);

            // Focus and keyboard are requested again after the buttons are removed, although
            // OpenCommentTextBoxOnFaliour has already requested them.
            if (reason == StateDoFlash.FailureReason.CannotStartExternalProcess)
            {
                textBoxComment.Focus();
                OnOpenKeyboard(KeyboardHintEnum.ExtendedKeyboard);
            }

            ForceRefresh();
        }

        private void State_OnExternalProcExited()
        {
            
            // Invoke runs the restore on the thread that owns this control's handle and waits for
            // it to finish.
            Invoke(new System.Windows.Forms.MethodInvoker(RestoreFormWindowSate));
        }

        private void OnFlashNotPerformed_Click()
        {
            // While the tool is running the operator must confirm first; on Yes, the confirmation
            // callback calls OnFlashNotPerformed itself.
            if (State.IsExternalProcessRunning)
            {
                ConfirmExternalProcessClosing(false);
                return;
            }

            OnFlashNotPerformed();
        }

        private void OnFlashPerformed()
        {
            mIsFlashPerformed = true;

            // The cursor is reset in finally, so an exception from FlashPerformed does not leave
            // the wait cursor showing; the UI updates below then do not run.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                State.FlashPerformed();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            labelInfo.Text = Strings.PageFlash_Info_UserProblemSolved;
            buttonSuccess.Visible = true;
            buttonSuccess.Enabled = true;
            buttonFailure.Visible = true;
            buttonFailure.Enabled = true;
            tableLayoutPanel.Visible = true;
            // Only the success and failure buttons are shown at this point; the comment label and
            // box appear after one of them is pressed.
            labelComment.Visible = false;
            textBoxComment.Visible = false;

            _owner.RemoveRightControl(buttonMinimize);
            _owner.RemoveRightControl(buttonFlashPerformed);
            _owner.RemoveRightControl(buttonFlashNotPerformed);

            ForceRefresh();
        }

        private void OnFlashNotPerformed()
        {
            // Runs the shared failure display first and then sets the flags, so Finish sends the
            // comment through FlashNotPerformed and the outcome counts as unsolved.
            State_OnFailure(StateDoFlash.FailureReason.FlashNotPerformed, string.Empty);
            mIsFlashPerformed = false;
            _customerProblemSolved = false;

            OpenCommentTextBoxOnFaliour();
            ForceRefresh();
        }

        private void OpenCommentTextBoxOnFaliour()
        {
            mIsFlashPerformed = false;
            // Places the comment area directly below the info label; for example, a label at Y 40
            // with height 60 puts the panel at Y 100.
            tableLayoutPanel.Location = new System.Drawing.Point(labelInfo.Location.X, labelInfo.Location.Y + labelInfo.Size.Height);
            tableLayoutPanel.Visible = true;
            textBoxComment.Visible = true;
            pictureResult.Image = Resources.red_x;

            _owner.AddRightControl(buttonFinish);

            ForceRefresh();

            textBoxComment.Focus();
            OnOpenKeyboard(KeyboardHintEnum.ExtendedKeyboard);
        }

        private void OnFlashPerformed_Click()
        {
            if (State.IsExternalProcessRunning)
            {
                ConfirmExternalProcessClosing(true);
                return;
            }

            OnFlashPerformed();
        }

        /// <summary>
        /// Only Yes continues with the chosen path; any other result leaves the page and the
        /// running tool as they were.
        /// </summary>
        private void ConfirmExternalProcessClosing(bool flashPerformed)
        {
            var msgBox = new YesNoDialog
                             {
                                 Caption = Strings.PageFlash_Warning_Caption,
                                 Message = Strings.PageFlash_Warning_ClosingProcess
                             };

            msgBox.Closed += delegate
                                 {
                                     if (msgBox.DialogResult == DialogResult.Yes)
                                     {
                                         if (flashPerformed)
                                         {
                                             OnFlashPerformed();
                                         }
                                         else
                                         {
                                             OnFlashNotPerformed();
                                         }
                                     }
                                 };

            msgBox.ShowDialog(_owner.DialogContainer);
        }

        private void buttonSuccess_Click(object sender, EventArgs e)
        {
            _customerProblemSolved = true;
            pictureResult.Image = Resources.green_tick;
            pictureResult.Visible = true;
            labelComment.Visible = true;
            textBoxComment.Visible = true;
            _owner.AddRightControl(buttonSendInformation);
            // Moves the comment area up into the info label's place and hides the label, so the
            // comment replaces the instructions.
            tableLayoutPanel.Location = labelInfo.Location;
            labelInfo.Visible = false;
            ForceRefresh();
            OpenKeyboardAndSetFocus();
        }

        private void buttonFailure_Click(object sender, EventArgs e)
        {
            // Same as buttonSuccess_Click except that the flag is false and the mark is red.
            _customerProblemSolved = false;
            pictureResult.Image = Resources.red_x;
            pictureResult.Visible = true;
            labelComment.Visible = true;
            textBoxComment.Visible = true;
            _owner.AddRightControl(buttonSendInformation);
            tableLayoutPanel.Location = labelInfo.Location;
            labelInfo.Visible = false;
            ForceRefresh();
            OpenKeyboardAndSetFocus();
        }

        private void OpenKeyboardAndSetFocus()
        {
            OnOpenKeyboard(KeyboardHintEnum.ExtendedKeyboard);
            textBoxComment.Focus();
        }

        private void OnSendInformation_Click()
        {
            // Restores the info label and hides the choice area before passing the solved flag and
            // comment text to the state.
            buttonSuccess.Visible = false;
            buttonFailure.Visible = false;
            tableLayoutPanel.Visible = false;
            labelInfo.Visible = true;

            _owner.RemoveRightControl(buttonSendInformation);

            ForceRefresh();

            State.SetSuccessfulFlashingResults(_customerProblemSolved.Value, textBoxComment.Text);
        }

        void State_OnUrsTransactionsLimitHit(uint pendingTransactions, bool allowDontBugMe)
        {
            UrsCommunicationDialog dialog = new UrsCommunicationDialog();
            // Both answers are forwarded as an explicit decision; closing the dialog any other way
            // calls neither handler.
            dialog.PositiveAnswer += ursCommunicationDialog_PositiveAnswer;
            dialog.NegativeAnswer += ursCommunicationDialog_NegativeAnswer;
            dialog.SetTransactionLimit(pendingTransactions, allowDontBugMe);
            dialog.ShowDialog(_owner.DialogContainer);
        }

        private void ursCommunicationDialog_NegativeAnswer()
        {
            State.UserDecidedAboutUpdatingUrs(false);
        }

        private void ursCommunicationDialog_PositiveAnswer()
        {
            State.UserDecidedAboutUpdatingUrs(true);
        }

        void State_OnAutomaticallyUpdatingUrs()
        {
            // Makes the hidden updater control visible once an automatic update has started.
            ursUpdaterControl.Visible = true;
        }

        private void OnFinish_Click()
        {
            // Sends the typed comment as a not-performed result before dismissing; a performed
            // flash has already reported through FlashPerformed and SetSuccessfulFlashingResults.
            if (!mIsFlashPerformed)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    State.FlashNotPerformed(textBoxComment.Text);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            State.Dismiss();
        }

        private void MinimizeFormWindowState()
        {
            // A second minimize overwrites the saved value with the current state, which may
            // already be Minimized.
            _originalWindowState = App.MainWindow.WindowState;
            App.MainWindow.WindowState = WindowState.Minimized;
        }

        private void RestoreFormWindowSate()
        {
            // Nothing is restored if the window was never minimized by this page.
            if (!_originalWindowState.HasValue)
            {
                return;
            }

            var mainWindow = App.MainWindow;

            mainWindow.WindowState = _originalWindowState.Value;

            // Clamps the top edge so that a window restored above the screen comes back into view;
            // for example, a Top of -8 becomes 0.
            if (mainWindow.Top < 0)
            {
                mainWindow.Top = 0;
            }

            ForceRefresh();
        }

        protected override void AdaptResolutions()
        {
            base.AdaptResolutions();

            // Adapts the two outer panels against the page, then each panel's children against
            // their own panel, and finally the sizes of the comment box and result image.
            LowResSupport.AdaptAnchoredLocationsAndSizes(new[] { roundedPanelPicture, roundedPanel1 }, this);

            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { pictureModel, labelModelName }, roundedPanelPicture);

            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { labelInfo, tableLayoutPanel, pictureResult, textBoxComment }, roundedPanel1);

            LowResSupport.AdaptSizes(new Control[] { textBoxComment, pictureResult });
        }

        public override void HandleNavigationButton(ButtonMetadata navigationButtonMetadata)
        {
            // Buttons not matched here, such as buttonBack, go to the base implementation.
            if (ReferenceEquals(navigationButtonMetadata, buttonStart))
            {
                OnStart_Click();
                return;
            }

            if (ReferenceEquals(navigationButtonMetadata, buttonCancel))
            {
                State.GoHome();
                return;
            }

            if (ReferenceEquals(navigationButtonMetadata, buttonFinish))
            {
                OnFinish_Click();
                return;
            }

            if (ReferenceEquals(navigationButtonMetadata, buttonSendInformation))
            {
                OnSendInformation_Click();
                return;
            }

            if (ReferenceEquals(navigationButtonMetadata, buttonMinimize))
            {
                MinimizeFormWindowState();
                return;
            }

            if (ReferenceEquals(navigationButtonMetadata, buttonFlashPerformed))
            {
                OnFlashPerformed_Click();
                return;
            }

            if (ReferenceEquals(navigationButtonMetadata, buttonFlashNotPerformed))
            {
                OnFlashNotPerformed_Click();
                return;
            }

            base.HandleNavigationButton(navigationButtonMetadata);
        }
    }
}
