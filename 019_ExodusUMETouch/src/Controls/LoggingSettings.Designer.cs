namespace Exodus.UMETouch.Controls
{
    partial class LoggingSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggingSettings));
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblApplicationLogsLevel = new System.Windows.Forms.Label();
            this.btnExtractApplicationLogs = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.lblUlgLogsLevel = new System.Windows.Forms.Label();
            this.ddlChannelTraceLevel = new Exodus.UMETouch.ExodusDropdown();
            this.tableMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableMain
            // 
            resources.ApplyResources(this.tableMain, "tableMain");
            this.tableMain.Controls.Add(this.lblApplicationLogsLevel, 0, 0);
            this.tableMain.Controls.Add(this.btnExtractApplicationLogs, 0, 1);
            this.tableMain.Controls.Add(this.lblUlgLogsLevel, 0, 2);
            this.tableMain.Controls.Add(this.ddlChannelTraceLevel, 0, 3);
            this.tableMain.Name = "tableMain";
            // 
            // lblApplicationLogsLevel
            // 
            resources.ApplyResources(this.lblApplicationLogsLevel, "lblApplicationLogsLevel");
            this.lblApplicationLogsLevel.Font = global::Exodus.UMETouch.TouchUI.Default.Titles;
            this.lblApplicationLogsLevel.Name = "lblApplicationLogsLevel";
            // 
            // btnExtractApplicationLogs
            // 
            resources.ApplyResources(this.btnExtractApplicationLogs, "btnExtractApplicationLogs");
            this.btnExtractApplicationLogs.Name = "btnExtractApplicationLogs";
            // 
            // lblUlgLogsLevel
            // 
            resources.ApplyResources(this.lblUlgLogsLevel, "lblUlgLogsLevel");
            this.lblUlgLogsLevel.Font = global::Exodus.UMETouch.TouchUI.Default.Titles;
            this.lblUlgLogsLevel.Name = "lblUlgLogsLevel";
            // 
            // ddlChannelTraceLevel
            // 
            resources.ApplyResources(this.ddlChannelTraceLevel, "ddlChannelTraceLevel");
            this.ddlChannelTraceLevel.MinimumSize = new System.Drawing.Size(0, 35);
            this.ddlChannelTraceLevel.Name = "ddlChannelTraceLevel";
            this.ddlChannelTraceLevel.PressedButtonImage = null;
            this.ddlChannelTraceLevel.ReleasedButtonImage = null;
            this.ddlChannelTraceLevel.SelectedBadgeLocation = new System.Drawing.Point(0, 0);
            // 
            // LoggingSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableMain);
            this.Name = "LoggingSettings";
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.Label lblApplicationLogsLevel;
        private System.Windows.Forms.Label lblUlgLogsLevel;
        private ExodusDropdown ddlChannelTraceLevel;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnExtractApplicationLogs;

    }
}
