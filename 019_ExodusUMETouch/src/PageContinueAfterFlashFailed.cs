/*
 * Shows the failure dialog after a device change fails, filling its texts from localized strings
 * and showing only the buttons whose RestoreDecision appears in the state's AvailableChoices. Each
 * button click hands one fixed decision back to the state through Decide. The page keeps no other
 * state of its own. Controls exist only after InitializeComponent, so the constructor calls it
 * before setting any text or visibility.
 */
using Exodus.Core.States;
using Exodus.Types;

namespace Exodus.UMETouch
{
    public class PageContinueAfterFlashFailed : UIPageBase
    {
        /// <summary>
        /// the ui will update this state when i'm ready. nothing more ui can do
        /// </summary>
        private readonly StateContinueAfterModifyDeviceFailed _state;


        #region IDispose
        private System.ComponentModel.IContainer components;
        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog;
        private System.Windows.Forms.Label labelInfo;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonAbandon;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonRestoreToUsb;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label labelTitle;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonRestoreToPhone;
        #endregion IDispose

        public PageContinueAfterFlashFailed(MainWindow owner, StateContinueAfterModifyDeviceFailed state) : base(owner, state)
        {
            InitializeComponent();

            _state = state;
            var transferType = _state.Context.TransferSetup.TransferType;

            _owner.Caption = FormatStandardCaption(Strings.OperationFailedCaption, Side.Device, false, false);
            this.labelInfo.Text = Strings.OperationFailedContinueToRestore;
            this.labelTitle.Text = Strings.OperationFailedCaption;

            this.buttonRestoreToPhone.Text = Strings.PageContinueAfterFlashFailed_RestoreToPhone;
            this.buttonRestoreToUsb.Text = Strings.PageContinueAfterFlashFailed_RestoreToUsb;
            this.buttonAbandon.Text = Strings.Skip;

            // A hidden button cannot be clicked, so Decide only ever receives a decision the state
            // offered. For example, if AvailableChoices holds only RestoreToFile and Abandon, the
            // phone button is hidden and the panel shows two buttons.
            this.buttonRestoreToPhone.Visible = _state.AvailableChoices.Contains(RestoreDecision.RestoreToPhone);
            this.buttonRestoreToUsb.Visible = _state.AvailableChoices.Contains(RestoreDecision.RestoreToUsbDrive);
            this.buttonAbandon.Visible = _state.AvailableChoices.Contains(RestoreDecision.Skip);
        }

        /// <summary>
        /// Each handler passes one decision to the state; what happens next is up to the state.
        /// </summary>
        private void buttonAbandon_Click(object sender, System.EventArgs e)
        {
            _state.Decide(RestoreDecision.Skip);
        }

        private void buttonRestoreToUsb_Click(object sender, System.EventArgs e)
        {
            _state.Decide(RestoreDecision.RestoreToUsbDrive);
        }

        private void buttonRestoreToPhone_Click(object sender, System.EventArgs e)
        {
            _state.Decide(RestoreDecision.RestoreToPhone);
        }

        #region IDispose
        /// <summary>
        /// The components container is released only when disposing and only if it was created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel flows right to left, so Abandon, added first, sits at the right edge. The
        /// title and message labels take their fonts from TouchUI.Default.
        /// </summary>
        private void InitializeComponent()
        {
            this.roundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.labelTitle = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAbandon = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.buttonRestoreToUsb = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.buttonRestoreToPhone = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelInfo = new System.Windows.Forms.Label();
            this.roundedDialog.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog
            // 
            this.roundedDialog.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog.Controls.Add(this.labelTitle);
            this.roundedDialog.Controls.Add(this.flowLayoutPanel1);
            this.roundedDialog.Controls.Add(this.labelInfo);
            this.roundedDialog.Location = new System.Drawing.Point(112, 111);
            this.roundedDialog.Name = "roundedDialog";
            this.roundedDialog.RoundedCornerRadius = 20;
            this.roundedDialog.Size = new System.Drawing.Size(673, 326);
            this.roundedDialog.TabIndex = 0;
            this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialog.TitleHeight = 35;
            // 
            // labelTitle
            // 
            this.labelTitle.Font = global::Exodus.UMETouch.TouchUI.Default.Titles;
            this.labelTitle.Location = new System.Drawing.Point(15, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(614, 28);
            this.labelTitle.TabIndex = 5;
            this.labelTitle.Text = "[Do Not Localize]";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.buttonAbandon);
            this.flowLayoutPanel1.Controls.Add(this.buttonRestoreToUsb);
            this.flowLayoutPanel1.Controls.Add(this.buttonRestoreToPhone);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(36, 269);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(612, 61);
            this.flowLayoutPanel1.TabIndex = 4;
            // 
            // buttonAbandon
            // 
            this.buttonAbandon.AutoSize = true;
            this.buttonAbandon.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.buttonAbandon.Location = new System.Drawing.Point(406, 0);
            this.buttonAbandon.Name = "buttonAbandon";
            this.buttonAbandon.Size = new System.Drawing.Size(203, 53);
            this.buttonAbandon.TabIndex = 3;
            this.buttonAbandon.Text = "[Do Not Localize]";
            this.buttonAbandon.Click += new System.EventHandler(this.buttonAbandon_Click);
            // 
            // buttonRestoreToUsb
            // 
            this.buttonRestoreToUsb.AutoSize = true;
            this.buttonRestoreToUsb.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.buttonRestoreToUsb.Location = new System.Drawing.Point(197, 0);
            this.buttonRestoreToUsb.Name = "buttonRestoreToUsb";
            this.buttonRestoreToUsb.Size = new System.Drawing.Size(203, 53);
            this.buttonRestoreToUsb.TabIndex = 2;
            this.buttonRestoreToUsb.Text = "[Do Not Localize]";
            this.buttonRestoreToUsb.Click += new System.EventHandler(this.buttonRestoreToUsb_Click);
            // 
            // buttonRestoreToPhone
            // 
            this.buttonRestoreToPhone.AutoSize = true;
            this.buttonRestoreToPhone.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.buttonRestoreToPhone.Location = new System.Drawing.Point(406, 53);
            this.buttonRestoreToPhone.Name = "buttonRestoreToPhone";
            this.buttonRestoreToPhone.Size = new System.Drawing.Size(203, 53);
            this.buttonRestoreToPhone.TabIndex = 4;
            this.buttonRestoreToPhone.Text = "[Do Not Localize]";
            this.buttonRestoreToPhone.Click += new System.EventHandler(this.buttonRestoreToPhone_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.labelInfo.Location = new System.Drawing.Point(15, 48);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(620, 181);
            this.labelInfo.TabIndex = 1;
            this.labelInfo.Text = "[Do Not Localize]";
            // 
            // PageContinueAfterFlashFailed
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog);
            this.Name = "PageContinueAfterFlashFailed";
            this.Size = new System.Drawing.Size(900, 547);
            this.roundedDialog.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion IDispose
    }
}
