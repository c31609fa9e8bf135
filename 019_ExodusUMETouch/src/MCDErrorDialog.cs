/*
 * Explains a failed maintenance download to the operator and reports the operator's choice back.
 * The constructor only builds the layout and stores the status. ShowDialog picks the texts for
 * that status and shows the dialog, or does nothing for Success or NotChecked. Retry and Cancel
 * both go through CloseDialog, which raises ClosedEvent with true or false before closing.
 */
using Zalvetor.Exodus.UI.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Exodus.UMETouch
{
    internal class MCDErrorDialog : LightboxDialog
    {
        private readonly Exodus.MCDClient.DownloadStatus _downloadStatus;
        /// <summary>
        /// Raised only from CloseDialog, with true for Retry and false for Cancel.
        /// </summary>
        public event Action<bool> ClosedEvent;

        private ExodusButton btnRetry;
        private RoundedPanel roundedPanel;
        private Label lblTitle;
        private Label lblErrorTitle;
        private DoubleBufferedTableLayoutPanel tableLayoutPanel1;
        private DoubleBufferedTableLayoutPanel panelButtons;
        private ExodusButton btnCancel;
        private Label lblErrorDescription;

        public MCDErrorDialog(Exodus.MCDClient.DownloadStatus downloadStatus)
        {
            this.SuspendDrawing();
            InitializeComponent();
            this.ResumeDrawing();
            
            _downloadStatus = downloadStatus;
        }

        public override void ShowDialog(Control parent)
        {
            // Success and NotChecked are not failures, so the call returns without showing
            // anything and ClosedEvent is never raised for them.
            if (_downloadStatus != Exodus.MCDClient.DownloadStatus.Success
                && _downloadStatus != Exodus.MCDClient.DownloadStatus.NotChecked)
            {
                SetTexts(_downloadStatus);
                base.ShowDialog(parent);
            }
        }

        private void SetTexts(Exodus.MCDClient.DownloadStatus downloadStatus)
        {
            // Any other status leaves both labels as the resources set them.
            switch (downloadStatus)
            {
                case Exodus.MCDClient.DownloadStatus.NetworkUnavailable:
                    lblErrorTitle.Text = Strings.MCD_Error_NetworkUnavailable;
                    lblErrorDescription.Text = Strings.MCD_Error_NetworkUnavailable_Description;
                    break;
                case Exodus.MCDClient.DownloadStatus.ServerUnavailable:
                    lblErrorTitle.Text = Strings.MCD_Error_ServerUnavailable;
                    lblErrorDescription.Text = Strings.MCD_Error_ServerUnavailable_Description;
                    break;
                // NotUpdated is reported to the operator as an unregistered serial number.
                case Exodus.MCDClient.DownloadStatus.NotUpdated:
                    lblErrorTitle.Text = Strings.MCD_Error_SerialNotRegistered;
                    lblErrorDescription.Text = Strings.MCD_Error_SerialNotRegistered_Description;
                    break;
                case Exodus.MCDClient.DownloadStatus.Error:
                    lblErrorTitle.Text = Strings.MCD_Error;
                    lblErrorDescription.Text = Strings.MCD_Error_Description;
                    break;
            }
        }

        private void OnButtonRetry_Click(object sender, EventArgs e)
        {
            CloseDialog(true);
        }
        private void OnButtonCancel_Click(object sender, EventArgs e)
        {
            CloseDialog(false);
        }

        private void CloseDialog(bool retry)
        {
            // The event is raised before Close, so handlers run while the dialog is still open.
            // The null-conditional call skips it when nobody subscribed.
            ClosedEvent?.Invoke(retry);
            Close();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MCDErrorDialog));
            this.roundedPanel = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.tableLayoutPanel1 = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.lblErrorDescription = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblErrorTitle = new System.Windows.Forms.Label();
            this.panelButtons = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.btnCancel = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.btnRetry = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.roundedPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedPanel
            // 
            resources.ApplyResources(this.roundedPanel, "roundedPanel");
            this.roundedPanel.Controls.Add(this.tableLayoutPanel1);
            this.roundedPanel.Name = "roundedPanel";
            this.roundedPanel.RoundedCornerBackColor = System.Drawing.Color.White;
            this.roundedPanel.RoundedCornerRadius = 20;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblErrorDescription, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblTitle, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblErrorTitle, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.panelButtons, 2, 8);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblErrorDescription
            // 
            resources.ApplyResources(this.lblErrorDescription, "lblErrorDescription");
            this.lblErrorDescription.Font = TouchUI.Default.MessageText;
            this.lblErrorDescription.MinimumSize = new Size(0, 30);
            this.lblErrorDescription.Name = "lblErrorDescription";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.tableLayoutPanel1.SetColumnSpan(this.lblTitle, 3);
            this.lblTitle.Font = TouchUI.Default.Titles;
            this.lblTitle.Name = "lblTitle";
            // 
            // lblErrorTitle
            // 
            resources.ApplyResources(this.lblErrorTitle, "lblErrorTitle");
            this.lblErrorTitle.Font = TouchUI.Default.MessageText;
            this.lblErrorTitle.Name = "lblErrorTitle";
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.btnCancel, 2, 0);
            this.panelButtons.Controls.Add(this.btnRetry, 0, 0);
            this.panelButtons.Name = "panelButtons";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
            // 
            // btnRetry
            // 
            resources.ApplyResources(this.btnRetry, "btnRetry");
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Click += new System.EventHandler(this.OnButtonRetry_Click);
            // 
            // MCDErrorDialog
            // 
            this.Controls.Add(this.roundedPanel);
            this.Name = "MCDErrorDialog";
            resources.ApplyResources(this, "$this");
            this.roundedPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
