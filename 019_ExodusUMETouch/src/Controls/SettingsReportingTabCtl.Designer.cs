namespace Exodus.UMETouch.Controls
{
    partial class SettingsReportingTabCtl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsReportingTabCtl));
            this.ursInfo = new UrsInfo();
            this.mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.roundedPanelUrsServer = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.flowLayoutPanelServer = new System.Windows.Forms.FlowLayoutPanel();
            this.labelUrsServerName = new System.Windows.Forms.Label();
            this.ursUpdatePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonUpdateUrs = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.ursUpdaterControl = new UrsUpdaterControl();
            this.panelUrsOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.labelUrsOptions = new System.Windows.Forms.Label();
            this.panelUrsOptionsTime = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.outerFlowUrsOptionsTime = new System.Windows.Forms.FlowLayoutPanel();
            this.verticalAlignedFlowPanelUrsTimeSettings = new System.Windows.Forms.FlowLayoutPanel();
            this.checkboxUrsTimeLimit = new System.Windows.Forms.CheckBox();
            this.buttonUrsTimeLess = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelUrsTimeLimit = new System.Windows.Forms.Label();
            this.buttonUrsTimeMore = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelUrsTimeSuffix = new System.Windows.Forms.Label();
            this.checkboxUrsTimeDontBugMe = new System.Windows.Forms.CheckBox();
            this.mainLayoutPanel.SuspendLayout();
            this.roundedPanelUrsServer.SuspendLayout();
            this.flowLayoutPanelServer.SuspendLayout();
            this.ursUpdatePanel.SuspendLayout();
            this.panelUrsOptions.SuspendLayout();
            this.panelUrsOptionsTime.SuspendLayout();
            this.outerFlowUrsOptionsTime.SuspendLayout();
            this.verticalAlignedFlowPanelUrsTimeSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // ursInfo
            // 
            resources.ApplyResources(this.ursInfo, "ursInfo");
            this.ursInfo.BackColor = System.Drawing.Color.Transparent;
            this.ursInfo.ExtractIMEIVisible = false;
            this.ursInfo.Name = "ursInfo";
            // 
            // mainLayoutPanel
            // 
            resources.ApplyResources(this.mainLayoutPanel, "mainLayoutPanel");
            this.mainLayoutPanel.Controls.Add(this.ursInfo, 0, 0);
            this.mainLayoutPanel.Controls.Add(this.roundedPanelUrsServer, 0, 1);
            this.mainLayoutPanel.Controls.Add(this.panelUrsOptions, 0, 2);
            this.mainLayoutPanel.Name = "mainLayoutPanel";
            // 
            // roundedPanelUrsServer
            // 
            resources.ApplyResources(this.roundedPanelUrsServer, "roundedPanelUrsServer");
            this.roundedPanelUrsServer.Controls.Add(this.flowLayoutPanelServer);
            this.roundedPanelUrsServer.Name = "roundedPanelUrsServer";
            this.roundedPanelUrsServer.RoundedCornerBackColor = System.Drawing.Color.Gainsboro;
            this.roundedPanelUrsServer.RoundedCornerRadius = 10;
            // 
            // flowLayoutPanelServer
            // 
            resources.ApplyResources(this.flowLayoutPanelServer, "flowLayoutPanelServer");
            this.flowLayoutPanelServer.Controls.Add(this.labelUrsServerName);
            this.flowLayoutPanelServer.Controls.Add(this.ursUpdatePanel);
            this.flowLayoutPanelServer.Name = "flowLayoutPanelServer";
            // 
            // labelUrsServerName
            // 
            resources.ApplyResources(this.labelUrsServerName, "labelUrsServerName");
            this.labelUrsServerName.Font = TouchUI.Default.MessageText;
            this.labelUrsServerName.Name = "labelUrsServerName";
            // 
            // ursUpdatePanel
            // 
            resources.ApplyResources(this.ursUpdatePanel, "ursUpdatePanel");
            this.ursUpdatePanel.Controls.Add(this.buttonUpdateUrs);
            this.ursUpdatePanel.Controls.Add(this.ursUpdaterControl);
            this.ursUpdatePanel.Name = "ursUpdatePanel";
            // 
            // buttonUpdateUrs
            // 
            resources.ApplyResources(this.buttonUpdateUrs, "buttonUpdateUrs");
            this.buttonUpdateUrs.Name = "buttonUpdateUrs";
            this.buttonUpdateUrs.Click += new System.EventHandler(this.buttonUpdateUrs_Click);
            // 
            // ursUpdaterControl
            // 
            resources.ApplyResources(this.ursUpdaterControl, "ursUpdaterControl");
            this.ursUpdaterControl.BackColor = System.Drawing.Color.Transparent;
            this.ursUpdaterControl.Name = "ursUpdaterControl";
            // 
            // panelUrsOptions
            // 
            resources.ApplyResources(this.panelUrsOptions, "panelUrsOptions");
            this.panelUrsOptions.BackColor = System.Drawing.Color.Transparent;
            this.panelUrsOptions.Controls.Add(this.labelUrsOptions);
            this.panelUrsOptions.Controls.Add(this.panelUrsOptionsTime);
            this.panelUrsOptions.Name = "panelUrsOptions";
            // 
            // labelUrsOptions
            // 
            resources.ApplyResources(this.labelUrsOptions, "labelUrsOptions");
            this.labelUrsOptions.Font = TouchUI.Default.Titles;
            this.labelUrsOptions.Name = "labelUrsOptions";
            // 
            // panelUrsOptionsTime
            // 
            resources.ApplyResources(this.panelUrsOptionsTime, "panelUrsOptionsTime");
            this.panelUrsOptionsTime.Controls.Add(this.outerFlowUrsOptionsTime);
            this.panelUrsOptionsTime.Name = "panelUrsOptionsTime";
            this.panelUrsOptionsTime.RoundedCornerBackColor = System.Drawing.Color.Gainsboro;
            this.panelUrsOptionsTime.RoundedCornerRadius = 10;
            // 
            // outerFlowUrsOptionsTime
            // 
            resources.ApplyResources(this.outerFlowUrsOptionsTime, "outerFlowUrsOptionsTime");
            this.outerFlowUrsOptionsTime.Controls.Add(this.verticalAlignedFlowPanelUrsTimeSettings);
            this.outerFlowUrsOptionsTime.Controls.Add(this.checkboxUrsTimeDontBugMe);
            this.outerFlowUrsOptionsTime.Name = "outerFlowUrsOptionsTime";
            // 
            // verticalAlignedFlowPanelUrsTimeSettings
            // 
            resources.ApplyResources(this.verticalAlignedFlowPanelUrsTimeSettings, "verticalAlignedFlowPanelUrsTimeSettings");
            this.verticalAlignedFlowPanelUrsTimeSettings.Controls.Add(this.checkboxUrsTimeLimit);
            this.verticalAlignedFlowPanelUrsTimeSettings.Controls.Add(this.buttonUrsTimeLess);
            this.verticalAlignedFlowPanelUrsTimeSettings.Controls.Add(this.labelUrsTimeLimit);
            this.verticalAlignedFlowPanelUrsTimeSettings.Controls.Add(this.buttonUrsTimeMore);
            this.verticalAlignedFlowPanelUrsTimeSettings.Controls.Add(this.labelUrsTimeSuffix);
            this.verticalAlignedFlowPanelUrsTimeSettings.Name = "verticalAlignedFlowPanelUrsTimeSettings";
            // 
            // checkboxUrsTimeLimit
            // 
            resources.ApplyResources(this.checkboxUrsTimeLimit, "checkboxUrsTimeLimit");
            this.checkboxUrsTimeLimit.Font = TouchUI.Default.MessageText;
            this.checkboxUrsTimeLimit.Name = "checkboxUrsTimeLimit";
            this.checkboxUrsTimeLimit.UseVisualStyleBackColor = true;
            // 
            // buttonUrsTimeLess
            // 
            resources.ApplyResources(this.buttonUrsTimeLess, "buttonUrsTimeLess");
            this.buttonUrsTimeLess.Name = "buttonUrsTimeLess";
            this.buttonUrsTimeLess.Click += new System.EventHandler(this.buttonUrsTimeLess_Click);
            // 
            // labelUrsTimeLimit
            // 
            resources.ApplyResources(this.labelUrsTimeLimit, "labelUrsTimeLimit");
            this.labelUrsTimeLimit.Font = TouchUI.Default.MessageText;
            this.labelUrsTimeLimit.Name = "labelUrsTimeLimit";
            // 
            // buttonUrsTimeMore
            // 
            resources.ApplyResources(this.buttonUrsTimeMore, "buttonUrsTimeMore");
            this.buttonUrsTimeMore.Name = "buttonUrsTimeMore";
            this.buttonUrsTimeMore.Click += new System.EventHandler(this.buttonUrsTimeMore_Click);
            // 
            // labelUrsTimeSuffix
            // 
            resources.ApplyResources(this.labelUrsTimeSuffix, "labelUrsTimeSuffix");
            this.labelUrsTimeSuffix.Font = TouchUI.Default.MessageText;
            this.labelUrsTimeSuffix.Name = "labelUrsTimeSuffix";
            // 
            // checkboxUrsTimeDontBugMe
            // 
            resources.ApplyResources(this.checkboxUrsTimeDontBugMe, "checkboxUrsTimeDontBugMe");
            this.outerFlowUrsOptionsTime.SetFlowBreak(this.checkboxUrsTimeDontBugMe, true);
            this.checkboxUrsTimeDontBugMe.Font = TouchUI.Default.MessageText;
            this.checkboxUrsTimeDontBugMe.Name = "checkboxUrsTimeDontBugMe";
            this.checkboxUrsTimeDontBugMe.UseVisualStyleBackColor = true;
            // 
            // SettingsReportingTabCtl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mainLayoutPanel);
            this.Name = "SettingsReportingTabCtl";
            resources.ApplyResources(this, "$this");
            this.mainLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.PerformLayout();
            this.roundedPanelUrsServer.ResumeLayout(false);
            this.roundedPanelUrsServer.PerformLayout();
            this.flowLayoutPanelServer.ResumeLayout(false);
            this.flowLayoutPanelServer.PerformLayout();
            this.ursUpdatePanel.ResumeLayout(false);
            this.ursUpdatePanel.PerformLayout();
            this.panelUrsOptions.ResumeLayout(false);
            this.panelUrsOptions.PerformLayout();
            this.panelUrsOptionsTime.ResumeLayout(false);
            this.panelUrsOptionsTime.PerformLayout();
            this.outerFlowUrsOptionsTime.ResumeLayout(false);
            this.outerFlowUrsOptionsTime.PerformLayout();
            this.verticalAlignedFlowPanelUrsTimeSettings.ResumeLayout(false);
            this.verticalAlignedFlowPanelUrsTimeSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private UrsInfo ursInfo;
        private System.Windows.Forms.TableLayoutPanel mainLayoutPanel;
        private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanelUrsServer;
        private System.Windows.Forms.FlowLayoutPanel ursUpdatePanel;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonUpdateUrs;
        private UrsUpdaterControl ursUpdaterControl;
        private System.Windows.Forms.Label labelUrsServerName;
        private System.Windows.Forms.FlowLayoutPanel panelUrsOptions;
        private System.Windows.Forms.Label labelUrsOptions;
        private Zalvetor.Exodus.UI.Controls.RoundedPanel panelUrsOptionsTime;
        private System.Windows.Forms.FlowLayoutPanel outerFlowUrsOptionsTime;
        private System.Windows.Forms.FlowLayoutPanel verticalAlignedFlowPanelUrsTimeSettings;
        private System.Windows.Forms.CheckBox checkboxUrsTimeLimit;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonUrsTimeLess;
        private System.Windows.Forms.Label labelUrsTimeLimit;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonUrsTimeMore;
        private System.Windows.Forms.Label labelUrsTimeSuffix;
        private System.Windows.Forms.CheckBox checkboxUrsTimeDontBugMe;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelServer;
    }
}
