/*
 * Turns the operator's answer on this touch page into calls on the StateContinueAfterBackupFailed
 * it was built with. Yes always calls Decide, and so does No outside diagnostics. In a diagnostics
 * transfer, No opens a cancel prompt instead, and only its Yes answer reaches the state.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Exodus.Core.States;
using Exodus.Types;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    public partial class PageContinueAfterBackupFailed : Exodus.UMETouch.UIPageBase
    {
        /// <summary>
        /// Typed copy of the state also passed to the base, so the click handlers can call Decide
        /// and LeaveDiagnostics.
        /// </summary>
        private readonly StateContinueAfterBackupFailed _state;

        public PageContinueAfterBackupFailed(MainWindow owner, StateContinueAfterBackupFailed state)
            : base(owner, state)
        {
            InitializeComponent();
            _state = state;

            _owner.Caption = FormatStandardCaption(Strings.PageContinueAfterBackupFailed_Caption, Side.Source, false, false);
            labelTitle.Text = Strings.PageContinueAfterBackupFailed_Caption;

            labelInfo.Text = Strings.PageContinueAfterBackupFailed_Info;
            buttonNo.Text = Strings.PageContinueAfterBackupFailed_No;
            buttonYes.Text = Strings.PageContinueAfterBackupFailed_Yes;
        }

        private void buttonYes_Click(object sender, EventArgs e)
        {
            _state.Decide(YesNoDecision.Yes);
        }

        private void buttonNo_Click(object sender, EventArgs e)
        {
            // The cast to StateBase is needed to reach Context and check the transfer type.
            if (((StateBase)_state).Context.TransferSetup.TransferType == TransferType.Diagnostics)
            {
                ButtonInfo[] buttons = new[]
                    {
                        new ButtonInfo(new UIString(Strings.Yes), VirtualKey.SoftYes),
                        new ButtonInfo(new UIString(Strings.No), VirtualKey.SoftNo)
                    };

                // Returns without deciding; OnTerminateQuestionClosed receives whichever soft key
                // closes the prompt.
                ShowMessage(Side.All, Strings.Diagnostics, Strings.OperationCancelPrompt, buttons, OnTerminateQuestionClosed, null, string.Empty);
            }
            else
            {
                _state.Decide(YesNoDecision.No);
            }
        }

        private void OnTerminateQuestionClosed(VirtualKey vk)
        {
            // Any other key, such as SoftNo, makes no decision, so this page stays open for
            // another answer.
            if (vk == VirtualKey.SoftYes)
            {
                _state.LeaveDiagnostics();
            }
        }

    }
}
