namespace Exodus.UMETouch.Dialogs.Lightbox
{
    partial class LicenseCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseCtrl));
            this.panelLicense = new DoubleBufferedPanel();
            this.tableLicenseInfo = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.panelSerialNum = new DoubleBufferedPanel();
            this.tableSerialNumInfo = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.mSerialLabel = new System.Windows.Forms.Label();
            this.mSerialTitleLabel = new System.Windows.Forms.Label();
            this.panelLicenseStatus = new DoubleBufferedPanel();
            this.mStatusTitleLabel = new System.Windows.Forms.Label();
            this.mStatusLabel = new System.Windows.Forms.Label();
            this.panelExpirationDate = new Zalvetor.Exodus.UI.Controls.DoubleBufferedFlowLayoutPanel();
            this.mExpirationDateTitleLabel = new System.Windows.Forms.Label();
            this.mExpirationDateLabel = new System.Windows.Forms.Label();
            this.panelInvalidLicenseMessage = new DoubleBufferedPanel();
            this.labelInvalidLicenseMessage = new System.Windows.Forms.Label();
            this.panelInstalledLicenses = new DoubleBufferedPanel();
            this.mInstalledLicensesTitleLabel = new System.Windows.Forms.Label();
            this.mInstalledLicensesLabel = new System.Windows.Forms.Label();
            this.panelButtons = new Zalvetor.Exodus.UI.Controls.DoubleBufferedFlowLayoutPanel();
            this.labelGetLicense = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.mGetLicenseFromUsbBtn = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.mGetLicenseFromServerBtn = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.mContinueButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.btnExit = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.btnOpenWirelessManagerDialog = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.panelMessage = new DoubleBufferedPanel();
            this.mMessageLabel = new System.Windows.Forms.Label();
            this.roundedDialog1 = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.panelLicense.SuspendLayout();
            this.tableLicenseInfo.SuspendLayout();
            this.panelSerialNum.SuspendLayout();
            this.tableSerialNumInfo.SuspendLayout();
            this.panelLicenseStatus.SuspendLayout();
            this.panelExpirationDate.SuspendLayout();
            this.panelInvalidLicenseMessage.SuspendLayout();
            this.panelInstalledLicenses.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelMessage.SuspendLayout();
            this.roundedDialog1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLicense
            // 
            this.panelLicense.Controls.Add(this.tableLicenseInfo);
            resources.ApplyResources(this.panelLicense, "panelLicense");
            this.panelLicense.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelLicense.Name = "panelLicense";
            // 
            // tableLicenseInfo
            // 
            resources.ApplyResources(this.tableLicenseInfo, "tableLicenseInfo");
            this.tableLicenseInfo.Controls.Add(this.panelSerialNum, 0, 0);
            this.tableLicenseInfo.Controls.Add(this.panelLicenseStatus, 0, 1);
            this.tableLicenseInfo.Controls.Add(this.panelExpirationDate, 0, 2);
            this.tableLicenseInfo.Controls.Add(this.panelInvalidLicenseMessage, 0, 3);
            this.tableLicenseInfo.Controls.Add(this.panelInstalledLicenses, 0, 4);
            this.tableLicenseInfo.Controls.Add(this.panelButtons, 0, 5);
            this.tableLicenseInfo.Controls.Add(this.panelMessage, 0, 6);
            this.tableLicenseInfo.Name = "tableLicenseInfo";
            // 
            // panelSerialNum
            // 
            resources.ApplyResources(this.panelSerialNum, "panelSerialNum");
            this.panelSerialNum.Controls.Add(this.tableSerialNumInfo);
            this.panelSerialNum.Name = "panelSerialNum";
            // 
            // tableSerialNumInfo
            // 
            resources.ApplyResources(this.tableSerialNumInfo, "tableSerialNumInfo");
            this.tableSerialNumInfo.Controls.Add(this.mSerialLabel, 1, 0);
            this.tableSerialNumInfo.Controls.Add(this.mSerialTitleLabel, 0, 0);
            this.tableSerialNumInfo.Name = "tableSerialNumInfo";
            // 
            // mSerialLabel
            // 
            resources.ApplyResources(this.mSerialLabel, "mSerialLabel");
            this.mSerialLabel.Font = TouchUI.Default.MessageText;
            this.mSerialLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mSerialLabel.Name = "mSerialLabel";
            // 
            // mSerialTitleLabel
            // 
            resources.ApplyResources(this.mSerialTitleLabel, "mSerialTitleLabel");
            this.mSerialTitleLabel.Font = TouchUI.Default.MessageText;
            this.mSerialTitleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mSerialTitleLabel.Name = "mSerialTitleLabel";
            // 
            // panelLicenseStatus
            // 
            resources.ApplyResources(this.panelLicenseStatus, "panelLicenseStatus");
            this.panelLicenseStatus.Controls.Add(this.mStatusTitleLabel);
            this.panelLicenseStatus.Controls.Add(this.mStatusLabel);
            this.panelLicenseStatus.Name = "panelLicenseStatus";
            // 
            // mStatusTitleLabel
            // 
            resources.ApplyResources(this.mStatusTitleLabel, "mStatusTitleLabel");
            this.mStatusTitleLabel.Font = TouchUI.Default.MessageText;
            this.mStatusTitleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mStatusTitleLabel.Name = "mStatusTitleLabel";
            // 
            // mStatusLabel
            // 
            resources.ApplyResources(this.mStatusLabel, "mStatusLabel");
            this.mStatusLabel.Font = TouchUI.Default.MessageText;
            this.mStatusLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mStatusLabel.Name = "mStatusLabel";
            // 
            // panelExpirationDate
            // 
            this.panelExpirationDate.Controls.Add(this.mExpirationDateTitleLabel);
            this.panelExpirationDate.Controls.Add(this.mExpirationDateLabel);
            resources.ApplyResources(this.panelExpirationDate, "panelExpirationDate");
            this.panelExpirationDate.Name = "panelExpirationDate";
            // 
            // mExpirationDateTitleLabel
            // 
            resources.ApplyResources(this.mExpirationDateTitleLabel, "mExpirationDateTitleLabel");
            this.mExpirationDateTitleLabel.Font = TouchUI.Default.MessageText;
            this.mExpirationDateTitleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mExpirationDateTitleLabel.Name = "mExpirationDateTitleLabel";
            // 
            // mExpirationDateLabel
            // 
            resources.ApplyResources(this.mExpirationDateLabel, "mExpirationDateLabel");
            this.mExpirationDateLabel.Font = TouchUI.Default.MessageText;
            this.mExpirationDateLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mExpirationDateLabel.Name = "mExpirationDateLabel";
            // 
            // panelInvalidLicenseMessage
            // 
            resources.ApplyResources(this.panelInvalidLicenseMessage, "panelInvalidLicenseMessage");
            this.panelInvalidLicenseMessage.Controls.Add(this.labelInvalidLicenseMessage);
            this.panelInvalidLicenseMessage.Name = "panelInvalidLicenseMessage";
            // 
            // labelInvalidLicenseMessage
            // 
            resources.ApplyResources(this.labelInvalidLicenseMessage, "labelInvalidLicenseMessage");
            this.labelInvalidLicenseMessage.BackColor = System.Drawing.Color.Cornsilk;
            this.labelInvalidLicenseMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelInvalidLicenseMessage.Font = TouchUI.Default.MessageText;
            this.labelInvalidLicenseMessage.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelInvalidLicenseMessage.Name = "labelInvalidLicenseMessage";
            // 
            // panelInstalledLicenses
            // 
            resources.ApplyResources(this.panelInstalledLicenses, "panelInstalledLicenses");
            this.panelInstalledLicenses.Controls.Add(this.mInstalledLicensesTitleLabel);
            this.panelInstalledLicenses.Controls.Add(this.mInstalledLicensesLabel);
            this.panelInstalledLicenses.Name = "panelInstalledLicenses";
            // 
            // mInstalledLicensesTitleLabel
            // 
            resources.ApplyResources(this.mInstalledLicensesTitleLabel, "mInstalledLicensesTitleLabel");
            this.mInstalledLicensesTitleLabel.Font = TouchUI.Default.MessageText;
            this.mInstalledLicensesTitleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mInstalledLicensesTitleLabel.Name = "mInstalledLicensesTitleLabel";
            // 
            // mInstalledLicensesLabel
            // 
            resources.ApplyResources(this.mInstalledLicensesLabel, "mInstalledLicensesLabel");
            this.mInstalledLicensesLabel.Font = TouchUI.Default.MessageText;
            this.mInstalledLicensesLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mInstalledLicensesLabel.Name = "mInstalledLicensesLabel";
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.labelGetLicense);
            this.panelButtons.Controls.Add(this.mGetLicenseFromUsbBtn);
            this.panelButtons.Controls.Add(this.mGetLicenseFromServerBtn);
            this.panelButtons.Controls.Add(this.mContinueButton);
            this.panelButtons.Controls.Add(this.btnExit);
            this.panelButtons.Controls.Add(this.btnOpenWirelessManagerDialog);
            this.panelButtons.Name = "panelButtons";
            // 
            // labelGetLicense
            // 
            resources.ApplyResources(this.labelGetLicense, "labelGetLicense");
            this.labelGetLicense.Font = TouchUI.Default.MessageText;
            this.labelGetLicense.Name = "labelGetLicense";
            // 
            // mGetLicenseFromUsbBtn
            // 
            resources.ApplyResources(this.mGetLicenseFromUsbBtn, "mGetLicenseFromUsbBtn");
            this.mGetLicenseFromUsbBtn.Name = "mGetLicenseFromUsbBtn";
            this.mGetLicenseFromUsbBtn.Click += new System.EventHandler(this.mGetLicenseFromUsbBtn_Click);
            // 
            // mGetLicenseFromServerBtn
            // 
            resources.ApplyResources(this.mGetLicenseFromServerBtn, "mGetLicenseFromServerBtn");
            this.mGetLicenseFromServerBtn.Name = "mGetLicenseFromServerBtn";
            this.mGetLicenseFromServerBtn.Click += new System.EventHandler(this.mGetLicenseFromServerBtn_Click);
            // 
            // mContinueButton
            // 
            resources.ApplyResources(this.mContinueButton, "mContinueButton");
            this.mContinueButton.Name = "mContinueButton";
            this.mContinueButton.Click += new System.EventHandler(this.mContinueButton_Click);
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnOpenWirelessManagerDialog
            // 
            resources.ApplyResources(this.btnOpenWirelessManagerDialog, "btnOpenWirelessManagerDialog");
            this.btnOpenWirelessManagerDialog.Name = "btnOpenWirelessManagerDialog";
            this.btnOpenWirelessManagerDialog.Click += new System.EventHandler(this.btnOpenWirelessManagerDialog_Click);
            // 
            // panelMessage
            // 
            resources.ApplyResources(this.panelMessage, "panelMessage");
            this.panelMessage.Controls.Add(this.mMessageLabel);
            this.panelMessage.Name = "panelMessage";
            // 
            // mMessageLabel
            // 
            resources.ApplyResources(this.mMessageLabel, "mMessageLabel");
            this.mMessageLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mMessageLabel.Name = "mMessageLabel";
            // 
            // roundedDialog1
            // 
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.Transparent;
            this.roundedDialog1.Controls.Add(this.panelLicense);
            resources.ApplyResources(this.roundedDialog1, "roundedDialog1");
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.RoundedCornerRadius = 20;
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.Transparent;
            this.roundedDialog1.TitleHeight = 40;
            // 
            // LicenseCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.roundedDialog1);
            this.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.Name = "LicenseCtrl";
            this.panelLicense.ResumeLayout(false);
            this.tableLicenseInfo.ResumeLayout(false);
            this.tableLicenseInfo.PerformLayout();
            this.panelSerialNum.ResumeLayout(false);
            this.panelSerialNum.PerformLayout();
            this.tableSerialNumInfo.ResumeLayout(false);
            this.tableSerialNumInfo.PerformLayout();
            this.panelLicenseStatus.ResumeLayout(false);
            this.panelLicenseStatus.PerformLayout();
            this.panelExpirationDate.ResumeLayout(false);
            this.panelExpirationDate.PerformLayout();
            this.panelInvalidLicenseMessage.ResumeLayout(false);
            this.panelInvalidLicenseMessage.PerformLayout();
            this.panelInstalledLicenses.ResumeLayout(false);
            this.panelInstalledLicenses.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.panelMessage.ResumeLayout(false);
            this.panelMessage.PerformLayout();
            this.roundedDialog1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DoubleBufferedPanel panelLicense;
        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog1;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel tableLicenseInfo;
        private DoubleBufferedPanel panelLicenseStatus;
        protected System.Windows.Forms.Label mStatusTitleLabel;
        protected System.Windows.Forms.Label mStatusLabel;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedFlowLayoutPanel panelExpirationDate;
        protected System.Windows.Forms.Label mExpirationDateTitleLabel;
        protected System.Windows.Forms.Label mExpirationDateLabel;
        private DoubleBufferedPanel panelInvalidLicenseMessage;
        private System.Windows.Forms.Label labelInvalidLicenseMessage;
        private DoubleBufferedPanel panelInstalledLicenses;
        protected System.Windows.Forms.Label mInstalledLicensesTitleLabel;
        protected System.Windows.Forms.Label mInstalledLicensesLabel;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedFlowLayoutPanel panelButtons;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelGetLicense;
        protected Zalvetor.Exodus.UI.Controls.ExodusButton mGetLicenseFromUsbBtn;
        protected Zalvetor.Exodus.UI.Controls.ExodusButton mGetLicenseFromServerBtn;
        protected Zalvetor.Exodus.UI.Controls.ExodusButton mContinueButton;
        protected Zalvetor.Exodus.UI.Controls.ExodusButton btnExit;
        protected Zalvetor.Exodus.UI.Controls.ExodusButton btnOpenWirelessManagerDialog;
        private DoubleBufferedPanel panelMessage;
        protected System.Windows.Forms.Label mMessageLabel;
        private DoubleBufferedPanel panelSerialNum;
        protected System.Windows.Forms.Label mSerialTitleLabel;
        protected System.Windows.Forms.Label mSerialLabel;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel tableSerialNumInfo;
    }
}
