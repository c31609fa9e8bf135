namespace Exodus.UMETouch.Settings2.View {
    partial class TabVersionSettings {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabVersionSettings));
            this.panelRegionAndOperator = new System.Windows.Forms.FlowLayoutPanel();
            this.lblRegion = new System.Windows.Forms.Label();
            this.lblOperator = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblImageVersion = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblId = new System.Windows.Forms.Label();
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelIdAndSerial = new System.Windows.Forms.FlowLayoutPanel();
            this.lblCopySerial = new System.Windows.Forms.LinkLabel();
            this.swUpdateControl1 = new Exodus.UMETouch.Controls.SwUpdateControl();
            this.panelRegionAndOperator.SuspendLayout();
            this.tableMain.SuspendLayout();
            this.panelIdAndSerial.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelRegionAndOperator
            // 
            resources.ApplyResources(this.panelRegionAndOperator, "panelRegionAndOperator");
            this.panelRegionAndOperator.Controls.Add(this.lblRegion);
            this.panelRegionAndOperator.Controls.Add(this.lblOperator);
            this.panelRegionAndOperator.Name = "panelRegionAndOperator";
            // 
            // lblRegion
            // 
            resources.ApplyResources(this.lblRegion, "lblRegion");
            this.lblRegion.Name = "lblRegion";
            // 
            // lblOperator
            // 
            resources.ApplyResources(this.lblOperator, "lblOperator");
            this.panelRegionAndOperator.SetFlowBreak(this.lblOperator, true);
            this.lblOperator.Name = "lblOperator";
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            // 
            // lblImageVersion
            // 
            resources.ApplyResources(this.lblImageVersion, "lblImageVersion");
            this.lblImageVersion.Name = "lblImageVersion";
            // 
            // lblCopyright
            // 
            resources.ApplyResources(this.lblCopyright, "lblCopyright");
            this.lblCopyright.Name = "lblCopyright";
            // 
            // lblSerialNumber
            // 
            resources.ApplyResources(this.lblSerialNumber, "lblSerialNumber");
            this.lblSerialNumber.Name = "lblSerialNumber";
            // 
            // lblId
            // 
            resources.ApplyResources(this.lblId, "lblId");
            this.lblId.Name = "lblId";
            // 
            // tableMain
            // 
            resources.ApplyResources(this.tableMain, "tableMain");
            this.tableMain.Controls.Add(this.panelIdAndSerial, 0, 4);
            this.tableMain.Controls.Add(this.lblCopyright, 0, 2);
            this.tableMain.Controls.Add(this.panelRegionAndOperator, 0, 3);
            this.tableMain.Controls.Add(this.lblImageVersion, 0, 1);
            this.tableMain.Controls.Add(this.swUpdateControl1, 0, 6);
            this.tableMain.Controls.Add(this.lblVersion, 0, 0);
            this.tableMain.Name = "tableMain";
            // 
            // panelIdAndSerial
            // 
            resources.ApplyResources(this.panelIdAndSerial, "panelIdAndSerial");
            this.panelIdAndSerial.Controls.Add(this.lblSerialNumber);
            this.panelIdAndSerial.Controls.Add(this.lblId);
            this.panelIdAndSerial.Controls.Add(this.lblCopySerial);
            this.panelIdAndSerial.Name = "panelIdAndSerial";
            // 
            // lblCopySerial
            // 
            resources.ApplyResources(this.lblCopySerial, "lblCopySerial");
            this.lblCopySerial.ForeColor = System.Drawing.Color.Blue;
            this.lblCopySerial.Name = "lblCopySerial";
            this.lblCopySerial.TabStop = true;
            // 
            // swUpdateControl1
            // 
            resources.ApplyResources(this.swUpdateControl1, "swUpdateControl1");
            this.swUpdateControl1.Name = "swUpdateControl1";
            // 
            // TabVersionSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableMain);
            this.Name = "TabVersionSettings";
            this.panelRegionAndOperator.ResumeLayout(false);
            this.panelRegionAndOperator.PerformLayout();
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            this.panelIdAndSerial.ResumeLayout(false);
            this.panelIdAndSerial.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel panelRegionAndOperator;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblImageVersion;
        private System.Windows.Forms.Label lblCopyright;
        private System.Windows.Forms.Label lblRegion;
        private System.Windows.Forms.Label lblOperator;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblId;
        private UMETouch.Controls.SwUpdateControl swUpdateControl1;
        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.FlowLayoutPanel panelIdAndSerial;
        private System.Windows.Forms.LinkLabel lblCopySerial;
    }
}
