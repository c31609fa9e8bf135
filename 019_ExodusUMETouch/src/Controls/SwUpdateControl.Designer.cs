namespace Exodus.UMETouch.Controls
{
    partial class SwUpdateControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SwUpdateControl));
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblVersionStatus = new System.Windows.Forms.Label();
            this.btnFromWeb = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.lblInstallUpdateFrom_Caption = new System.Windows.Forms.Label();
            this.btnFromUsb = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.btnRefreshStatus = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.tableMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableMain
            // 
            resources.ApplyResources(this.tableMain, "tableMain");
            this.tableMain.Controls.Add(this.lblVersionStatus, 0, 0);
            this.tableMain.Controls.Add(this.btnFromWeb, 2, 2);
            this.tableMain.Controls.Add(this.lblInstallUpdateFrom_Caption, 0, 2);
            this.tableMain.Controls.Add(this.btnFromUsb, 3, 2);
            this.tableMain.Controls.Add(this.btnRefreshStatus, 3, 0);
            this.tableMain.Name = "tableMain";
            // 
            // lblVersionStatus
            // 
            resources.ApplyResources(this.lblVersionStatus, "lblVersionStatus");
            this.tableMain.SetColumnSpan(this.lblVersionStatus, 2);
            this.lblVersionStatus.Font = TouchUI.Default.MessageText;
            this.lblVersionStatus.Name = "lblVersionStatus";
            // 
            // btnFromWeb
            // 
            resources.ApplyResources(this.btnFromWeb, "btnFromWeb");
            this.btnFromWeb.MinimumSize = new System.Drawing.Size(100, 0);
            this.btnFromWeb.Name = "btnFromWeb";
            this.btnFromWeb.Click += new System.EventHandler(this.btnFromWeb_Click);
            // 
            // lblInstallUpdateFrom_Caption
            // 
            resources.ApplyResources(this.lblInstallUpdateFrom_Caption, "lblInstallUpdateFrom_Caption");
            this.lblInstallUpdateFrom_Caption.Font = TouchUI.Default.MessageText;
            this.lblInstallUpdateFrom_Caption.Name = "lblInstallUpdateFrom_Caption";
            // 
            // btnFromUsb
            // 
            resources.ApplyResources(this.btnFromUsb, "btnFromUsb");
            this.btnFromUsb.MinimumSize = new System.Drawing.Size(100, 0);
            this.btnFromUsb.Name = "btnFromUsb";
            // 
            // btnRefreshStatus
            // 
            resources.ApplyResources(this.btnRefreshStatus, "btnRefreshStatus");
            this.btnRefreshStatus.MinimumSize = new System.Drawing.Size(100, 0);
            this.btnRefreshStatus.Name = "btnRefreshStatus";
            // 
            // SwUpdateControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableMain);
            this.Name = "SwUpdateControl";
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.Label lblVersionStatus;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnFromUsb;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnFromWeb;
        private System.Windows.Forms.Label lblInstallUpdateFrom_Caption;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnRefreshStatus;
    }
}
