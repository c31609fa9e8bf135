using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Controls
{
    partial class SettingsBackupTabCtl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsBackupTabCtl));
            this.backupTabFlowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.labelLocalBackupPath = new System.Windows.Forms.Label();
            this.buttonChangeBackupFolder = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.warningLocalBackup = new Zalvetor.Exodus.UI.Controls.WarningPanel();
            this.backupTabFlowLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // backupTabFlowLayout
            // 
            this.backupTabFlowLayout.Controls.Add(this.labelLocalBackupPath);
            this.backupTabFlowLayout.Controls.Add(this.buttonChangeBackupFolder);
            this.backupTabFlowLayout.Controls.Add(this.warningLocalBackup);
            resources.ApplyResources(this.backupTabFlowLayout, "backupTabFlowLayout");
            this.backupTabFlowLayout.Name = "backupTabFlowLayout";
            // 
            // labelLocalBackupPath
            // 
            this.labelLocalBackupPath.AutoEllipsis = true;
            this.labelLocalBackupPath.BackColor = System.Drawing.Color.Transparent;
            this.labelLocalBackupPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelLocalBackupPath.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.labelLocalBackupPath, "labelLocalBackupPath");
            this.labelLocalBackupPath.ForeColor = System.Drawing.Color.Blue;
            this.labelLocalBackupPath.Name = "labelLocalBackupPath";
            this.labelLocalBackupPath.UseMnemonic = false;
            this.labelLocalBackupPath.TextChanged += new System.EventHandler(this.labelLocalBackupPath_TextChanged);
            this.labelLocalBackupPath.Click += new System.EventHandler(this.labelLocalBackupPath_Click);
            // 
            // buttonChangeBackupFolder
            // 
            resources.ApplyResources(this.buttonChangeBackupFolder, "buttonChangeBackupFolder");
            this.buttonChangeBackupFolder.Name = "buttonChangeBackupFolder";
            this.buttonChangeBackupFolder.Click += new System.EventHandler(this.buttonChangeBackupFolder_Click);
            // 
            // warningLocalBackup
            // 
            this.warningLocalBackup.Font = TouchUI.Default.MessageText;
            resources.ApplyResources(this.warningLocalBackup, "warningLocalBackup");
            this.warningLocalBackup.Name = "warningLocalBackup";
            // 
            // SettingsBackupTabCtl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.backupTabFlowLayout);
            this.Name = "SettingsBackupTabCtl";
            resources.ApplyResources(this, "$this");
            this.backupTabFlowLayout.ResumeLayout(false);
            this.backupTabFlowLayout.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel backupTabFlowLayout;
        private System.Windows.Forms.Label labelLocalBackupPath;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonChangeBackupFolder;
        private Zalvetor.Exodus.UI.Controls.WarningPanel warningLocalBackup;
    }
}
