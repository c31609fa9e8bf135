using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Controls
{
    partial class SettingsAboutTabCtl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsAboutTabCtl));
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelAboutProductTitle = new System.Windows.Forms.Label();
            this.textCurrentVersion = new System.Windows.Forms.TextBox();
            this.labelAboutCopyright = new System.Windows.Forms.Label();
            this.labelAboutRegionOperators = new System.Windows.Forms.Label();
            this.labelMachineSerial = new System.Windows.Forms.Label();
            this.labelMachineID = new System.Windows.Forms.Label();
            this.labelGraceDaysLeft = new System.Windows.Forms.Label();
            this.labelImageVersion = new System.Windows.Forms.Label();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.labelAboutProductTitle);
            this.flowLayoutPanel2.Controls.Add(this.textCurrentVersion);
            this.flowLayoutPanel2.Controls.Add(this.labelAboutCopyright);
            this.flowLayoutPanel2.Controls.Add(this.labelAboutRegionOperators);
            this.flowLayoutPanel2.Controls.Add(this.labelMachineSerial);
            this.flowLayoutPanel2.Controls.Add(this.labelMachineID);
            this.flowLayoutPanel2.Controls.Add(this.labelGraceDaysLeft);
            this.flowLayoutPanel2.Controls.Add(this.labelImageVersion);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // labelAboutProductTitle
            // 
            resources.ApplyResources(this.labelAboutProductTitle, "labelAboutProductTitle");
            this.labelAboutProductTitle.Font = TouchUI.Default.Titles;
            this.labelAboutProductTitle.Name = "labelAboutProductTitle";
            // 
            // textCurrentVersion
            // 
            this.textCurrentVersion.BackColor = System.Drawing.Color.White;
            this.textCurrentVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textCurrentVersion.Font = TouchUI.Default.MessageText;
            resources.ApplyResources(this.textCurrentVersion, "textCurrentVersion");
            this.textCurrentVersion.Name = "textCurrentVersion";
            this.textCurrentVersion.ReadOnly = true;
            // 
            // labelAboutCopyright
            // 
            resources.ApplyResources(this.labelAboutCopyright, "labelAboutCopyright");
            this.labelAboutCopyright.Font = TouchUI.Default.MessageText;
            this.labelAboutCopyright.Name = "labelAboutCopyright";
            // 
            // labelAboutRegionOperators
            // 
            resources.ApplyResources(this.labelAboutRegionOperators, "labelAboutRegionOperators");
            this.labelAboutRegionOperators.Font = TouchUI.Default.MessageText;
            this.labelAboutRegionOperators.Name = "labelAboutRegionOperators";
            // 
            // labelMachineSerial
            // 
            resources.ApplyResources(this.labelMachineSerial, "labelMachineSerial");
            this.labelMachineSerial.Font = TouchUI.Default.MessageText;
            this.labelMachineSerial.Name = "labelMachineSerial";
            // 
            // labelMachineID
            // 
            resources.ApplyResources(this.labelMachineID, "labelMachineID");
            this.labelMachineID.Font = TouchUI.Default.MessageText;
            this.labelMachineID.Name = "labelMachineID";
            // 
            // labelGraceDaysLeft
            // 
            resources.ApplyResources(this.labelGraceDaysLeft, "labelGraceDaysLeft");
            this.labelGraceDaysLeft.Font = TouchUI.Default.MessageText;
            this.labelGraceDaysLeft.Name = "labelGraceDaysLeft";
            // 
            // labelImageVersion
            // 
            resources.ApplyResources(this.labelImageVersion, "labelImageVersion");
            this.labelImageVersion.Font = TouchUI.Default.MessageText;
            this.labelImageVersion.Name = "labelImageVersion";
            // 
            // SettingsAboutTabCtl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flowLayoutPanel2);
            this.Name = "SettingsAboutTabCtl";
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label labelAboutProductTitle;
        private System.Windows.Forms.TextBox textCurrentVersion;
        private System.Windows.Forms.Label labelAboutCopyright;
        private System.Windows.Forms.Label labelAboutRegionOperators;
        private System.Windows.Forms.Label labelMachineSerial;
        private System.Windows.Forms.Label labelMachineID;
        private System.Windows.Forms.Label labelGraceDaysLeft;
        private System.Windows.Forms.Label labelImageVersion;
    }
}
