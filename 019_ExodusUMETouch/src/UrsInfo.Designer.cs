using System;
namespace Exodus.UMETouch
{
    partial class UrsInfo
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

        #region - Component Designer generated code -

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UrsInfo));
            this.roundedPanelInfo = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.mainUrsInfoPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelPendingBefore = new System.Windows.Forms.Label();
            this.labelLastCommunicatioTime = new System.Windows.Forms.Label();
            this.labelLastCommunicationAttempt = new System.Windows.Forms.Label();
            this.checkBoxExtracIMEI = new System.Windows.Forms.CheckBox();
            this.tableStoreAgentId = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxEnableStoreAgentID = new System.Windows.Forms.CheckBox();
            this.btnClearStoreAgentIdHistory = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.roundedPanelInfo.SuspendLayout();
            this.mainUrsInfoPanel.SuspendLayout();
            this.tableStoreAgentId.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedPanelInfo
            // 
            resources.ApplyResources(this.roundedPanelInfo, "roundedPanelInfo");
            this.roundedPanelInfo.Controls.Add(this.mainUrsInfoPanel);
            this.roundedPanelInfo.Name = "roundedPanelInfo";
            this.roundedPanelInfo.RoundedCornerBackColor = System.Drawing.Color.Gainsboro;
            this.roundedPanelInfo.RoundedCornerRadius = 10;
            // 
            // mainUrsInfoPanel
            // 
            resources.ApplyResources(this.mainUrsInfoPanel, "mainUrsInfoPanel");
            this.mainUrsInfoPanel.Controls.Add(this.labelPendingBefore, 0, 0);
            this.mainUrsInfoPanel.Controls.Add(this.labelLastCommunicatioTime, 0, 2);
            this.mainUrsInfoPanel.Controls.Add(this.labelLastCommunicationAttempt, 0, 4);
            this.mainUrsInfoPanel.Controls.Add(this.checkBoxExtracIMEI, 0, 6);
            this.mainUrsInfoPanel.Controls.Add(this.tableStoreAgentId, 0, 8);
            this.mainUrsInfoPanel.Name = "mainUrsInfoPanel";
            // 
            // labelPendingBefore
            // 
            resources.ApplyResources(this.labelPendingBefore, "labelPendingBefore");
            this.labelPendingBefore.Font = TouchUI.Default.MessageText;
            this.labelPendingBefore.Name = "labelPendingBefore";
            // 
            // labelLastCommunicatioTime
            // 
            resources.ApplyResources(this.labelLastCommunicatioTime, "labelLastCommunicatioTime");
            this.labelLastCommunicatioTime.Font = TouchUI.Default.MessageText;
            this.labelLastCommunicatioTime.Name = "labelLastCommunicatioTime";
            // 
            // labelLastCommunicationAttempt
            // 
            resources.ApplyResources(this.labelLastCommunicationAttempt, "labelLastCommunicationAttempt");
            this.labelLastCommunicationAttempt.Font = TouchUI.Default.MessageText;
            this.labelLastCommunicationAttempt.Name = "labelLastCommunicationAttempt";
            // 
            // checkBoxExtracIMEI
            // 
            resources.ApplyResources(this.checkBoxExtracIMEI, "checkBoxExtracIMEI");
            this.checkBoxExtracIMEI.Font = TouchUI.Default.MessageText;
            this.checkBoxExtracIMEI.Name = "checkBoxExtracIMEI";
            this.checkBoxExtracIMEI.UseVisualStyleBackColor = true;
            // 
            // tableStoreAgentId
            // 
            resources.ApplyResources(this.tableStoreAgentId, "tableStoreAgentId");
            this.tableStoreAgentId.Controls.Add(this.checkBoxEnableStoreAgentID, 0, 0);
            this.tableStoreAgentId.Controls.Add(this.btnClearStoreAgentIdHistory, 1, 0);
            this.tableStoreAgentId.Name = "tableStoreAgentId";
            // 
            // checkBoxEnableStoreAgentID
            // 
            resources.ApplyResources(this.checkBoxEnableStoreAgentID, "checkBoxEnableStoreAgentID");
            this.checkBoxEnableStoreAgentID.Font = TouchUI.Default.MessageText;
            this.checkBoxEnableStoreAgentID.Name = "checkBoxEnableStoreAgentID";
            this.checkBoxEnableStoreAgentID.UseVisualStyleBackColor = true;
            this.checkBoxEnableStoreAgentID.CheckedChanged += new System.EventHandler(this.checkBoxEnableStoreAgentID_CheckedChanged);
            // 
            // btnClearStoreAgentIdHistory
            // 
            resources.ApplyResources(this.btnClearStoreAgentIdHistory, "btnClearStoreAgentIdHistory");
            this.btnClearStoreAgentIdHistory.Name = "btnClearStoreAgentIdHistory";
            this.btnClearStoreAgentIdHistory.Click += new System.EventHandler(this.btnClearStoreAgentIdHistoryOnClick);
            // 
            // UrsInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.roundedPanelInfo);
            this.Name = "UrsInfo";
            this.roundedPanelInfo.ResumeLayout(false);
            this.roundedPanelInfo.PerformLayout();
            this.mainUrsInfoPanel.ResumeLayout(false);
            this.mainUrsInfoPanel.PerformLayout();
            this.tableStoreAgentId.ResumeLayout(false);
            this.tableStoreAgentId.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanelInfo;
        private System.Windows.Forms.Label labelLastCommunicatioTime;
        private System.Windows.Forms.Label labelPendingBefore;
        private System.Windows.Forms.Label labelLastCommunicationAttempt;
        private System.Windows.Forms.TableLayoutPanel mainUrsInfoPanel;
        private System.Windows.Forms.CheckBox checkBoxEnableStoreAgentID;
        private System.Windows.Forms.CheckBox checkBoxExtracIMEI;
        private System.Windows.Forms.TableLayoutPanel tableStoreAgentId;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnClearStoreAgentIdHistory;
    }
}
