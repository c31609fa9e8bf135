/*
 * Decides whether to wipe the phone after a transfer. On connect it sets the wipe caption, then
 * asks the state whether wiping is supported. If wiping is supported, a confirmation dialog is
 * worded by transfer type and SIM selection, and Yes continues the wipe transaction. Any other
 * answer cancels it with an error status. If wiping is not supported, a notice is shown, and
 * closing it ends the transaction as passed.
 */
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Core.Reporting.Records;
using Exodus.Core.States;
using Exodus.Types;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Exodus.UMETouch.Pages.Setup
{
    public class PageWipeDecisions : UIPageBase
    {
        private readonly StateWipeDecisions _mState;
        private IContainer components;


        public PageWipeDecisions(MainWindow owner, StateWipeDecisions state)
        : base(owner, state)
        {
            this.InitializeComponent();

            this._mState = state;
        }

        public override void ConnectToState()
        {
            // When the state's Backfired flag is set, nothing is connected or shown.
            if (this._mState.Backfired)
                return;

            base.ConnectToState();

            this._owner.Caption = this.FormatStandardCaption(Strings.Wipe_WipeConfirmation_Title, Side.Bottom, false, false);

            if (this._mState.IsWipeSupported())
            {
                this.AskUserAboutWipe();
            }
            else
            {
                this.PhoneNotSupportWipeMessage();
            }

        }

        private void AskUserAboutWipe()
        {
            string caption, messageText;
            string optionYes = Strings.ButtonContinue_Text;
            string optionNo = Strings.No;

            // Buyback is checked first, so its text wins even when a SIM card is selected; it
            // keeps the default Continue and No buttons.
            if (this._mState.TransfertypeBeforeWipe == TransferType.Buyback)
            {
                caption = Strings.Wipe_WipePhoneAfterBuybackTitle;
                messageText = Strings.Wipe_WipePhoneAfterBuybackMessage;
            }
            else
            {
                // For other transfers, a selected SIM card switches both the text and the button
                // labels to the wipe and cancel wording.
                var isWipingSimCard = this._mState.IsSimCardSelected();
                if (!isWipingSimCard)
                {
                    caption = Strings.Wipe_WipeConfirmation_Title;
                    messageText = Strings.Wipe_WipeConfirmation_Message;

                    optionYes = Strings.ButtonContinue_Text;
                    optionNo = Strings.No;
                }
                else
                {
                    caption = Strings.Wipe_WipeSimConfirmation_Title;
                    messageText = Strings.Wipe_WipeSimConfirmation_Message;

                    optionYes = Strings.Wipe_Wipe_Button;
                    optionNo = Strings.Cancel;
                }
            }

            var dialogWipe = new YesNoDialog();

            dialogWipe.Caption = caption;
            dialogWipe.Message = messageText;
            dialogWipe.ButtonYesText = optionYes;
            dialogWipe.ButtonNoText = optionNo;
            dialogWipe.HideNoButton = false;
            dialogWipe.Dock = DockStyle.Fill;

            // Every non-Yes result counts as a refusal and closes the transaction with
            // TransactionStatus.WithError.
            dialogWipe.Closed += (lightboxDialog, result) =>
            {
                if (result == DialogResult.Yes)
                {
                    this._mState.ContinueWipeTransaction();
                }
                else
                {
                    // User decide not to wipe phone. 
                    this._mState.CancelTransactionAndGoHome(TransactionStatus.WithError);
                }
            };
            dialogWipe.ShowDialog(this._owner.DialogContainer);
        }

        private void PhoneNotSupportWipeMessage()
        {
            var notWiped = new MessageBoxDialog();

            notWiped.Caption = Strings.Wipe_WipeNotSupported_Title;
            notWiped.Message = Strings.Wipe_WipeNotSupported_Message;
            notWiped.Dock = DockStyle.Fill;

            // Closing the notice, by any means, ends the transaction with TransactionStatus.Passed
            // and goes home.
            notWiped.Closed += (lightboxDialog, result) =>
            {
                this._mState.CancelTransactionAndGoHome(TransactionStatus.Passed);
            };
            notWiped.ShowDialog(this._owner.DialogContainer);
        }

        protected override void Dispose(bool disposing)
        {

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // PageWipeDecisions
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "PageWipeDecisions";
            this.Size = new System.Drawing.Size(935, 534);
            this.ResumeLayout(false);

        }
    }
}
