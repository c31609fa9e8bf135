using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch
{
    partial class PageSelectTargetPath
    {
        private System.ComponentModel.IContainer components = null;
        private FolderBrowserDialog folderBrowserTargetInfo;
        private ToolTip toolTipTargetInfo;
        private TableLayoutPanel panelMainLayout;
        private RoundedDialog roundedDialogTarget;
        private DoubleBufferedTableLayoutPanel tableLayoutPanelTargetPath;
        private PictureBox pictureTarget;
        private Label labelTarget;
        private LinkLabel linkTargetInfo;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSelectTargetPath));
            this.folderBrowserTargetInfo = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTipTargetInfo = new System.Windows.Forms.ToolTip(this.components);
            this.panelMainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.roundedDialogTarget = new RoundedDialog();
            this.tableLayoutPanelTargetPath = new DoubleBufferedTableLayoutPanel(this.components);
            this.pictureTarget = new System.Windows.Forms.PictureBox();
            this.labelTarget = new System.Windows.Forms.Label();
            this.linkTargetInfo = new System.Windows.Forms.LinkLabel();
            this.panelMainLayout.SuspendLayout();
            this.roundedDialogTarget.SuspendLayout();
            this.tableLayoutPanelTargetPath.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMainLayout
            // 
            resources.ApplyResources(this.panelMainLayout, "panelMainLayout");
            this.panelMainLayout.Controls.Add(this.roundedDialogTarget, 1, 0);
            this.panelMainLayout.Name = "panelMainLayout";
            // 
            // roundedDialogTarget
            // 
            this.roundedDialogTarget.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialogTarget.Controls.Add(this.tableLayoutPanelTargetPath);
            resources.ApplyResources(this.roundedDialogTarget, "roundedDialogTarget");
            this.roundedDialogTarget.Name = "roundedDialogTarget";
            this.roundedDialogTarget.RoundedCornerRadius = 10;
            this.roundedDialogTarget.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialogTarget.TitleHeight = 25;
            // 
            // tableLayoutPanelTargetPath
            // 
            resources.ApplyResources(this.tableLayoutPanelTargetPath, "tableLayoutPanelTargetPath");
            this.tableLayoutPanelTargetPath.Controls.Add(this.pictureTarget, 0, 1);
            this.tableLayoutPanelTargetPath.Controls.Add(this.labelTarget, 0, 0);
            this.tableLayoutPanelTargetPath.Controls.Add(this.linkTargetInfo, 0, 2);
            this.tableLayoutPanelTargetPath.Name = "tableLayoutPanelTargetPath";
            // 
            // pictureTarget
            // 
            this.pictureTarget.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureTarget, "pictureTarget");
            this.pictureTarget.Name = "pictureTarget";
            this.pictureTarget.TabStop = false;
            // 
            // labelTarget
            // 
            resources.ApplyResources(this.labelTarget, "labelTarget");
            this.labelTarget.Font = TouchUI.Default.MessageText;
            this.labelTarget.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelTarget.Name = "labelTarget";
            // 
            // linkTargetInfo
            // 
            resources.ApplyResources(this.linkTargetInfo, "linkTargetInfo");
            this.linkTargetInfo.Font = TouchUI.Default.MessageText;
            this.linkTargetInfo.Name = "linkTargetInfo";
            this.linkTargetInfo.TabStop = true;
            this.linkTargetInfo.UseMnemonic = false;
            this.linkTargetInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkTargetInfo_LinkClicked);
            // 
            // PageSelectTargetPath
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = Color.DarkBlue;
            this.Controls.Add(this.panelMainLayout);
            this.Name = "PageSelectTargetPath";
            resources.ApplyResources(this, "$this");
            this.panelMainLayout.ResumeLayout(false);
            this.roundedDialogTarget.ResumeLayout(false);
            this.tableLayoutPanelTargetPath.ResumeLayout(false);
            this.tableLayoutPanelTargetPath.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
