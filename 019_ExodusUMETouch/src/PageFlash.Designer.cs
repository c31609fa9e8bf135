namespace Exodus.UMETouch
{
    partial class PageFlash
    {
        private System.ComponentModel.IContainer components = null;

        private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanelPicture;
        private Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel labelModelName;
        private System.Windows.Forms.PictureBox pictureModel;
        private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanel1;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.PictureBox pictureResult;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonFailure;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonSuccess;
        private System.Windows.Forms.TextBox textBoxComment;
        private System.Windows.Forms.Label labelComment;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private UrsUpdaterControl ursUpdaterControl;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageFlash));
            this.roundedPanelPicture = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.labelModelName = new Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel();
            this.pictureModel = new System.Windows.Forms.PictureBox();
            this.roundedPanel1 = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.buttonSuccess = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.buttonFailure = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxComment = new System.Windows.Forms.TextBox();
            this.labelComment = new System.Windows.Forms.Label();
            this.pictureResult = new System.Windows.Forms.PictureBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.ursUpdaterControl = new UrsUpdaterControl();
            this.roundedPanelPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureModel)).BeginInit();
            this.roundedPanel1.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureResult)).BeginInit();
            this.SuspendLayout();
            // 
            // roundedPanelPicture
            // 
            resources.ApplyResources(this.roundedPanelPicture, "roundedPanelPicture");
            this.roundedPanelPicture.Controls.Add(this.labelModelName);
            this.roundedPanelPicture.Controls.Add(this.pictureModel);
            this.roundedPanelPicture.Name = "roundedPanelPicture";
            this.roundedPanelPicture.RoundedCornerBackColor = System.Drawing.Color.White;
            this.roundedPanelPicture.RoundedCornerRadius = 10;
            // 
            // labelModelName
            // 
            resources.ApplyResources(this.labelModelName, "labelModelName");
            this.labelModelName.BackColor = System.Drawing.Color.White;
            this.labelModelName.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            this.labelModelName.Name = "labelModelName";
            // 
            // pictureModel
            // 
            resources.ApplyResources(this.pictureModel, "pictureModel");
            this.pictureModel.BackColor = System.Drawing.Color.Transparent;
            this.pictureModel.Name = "pictureModel";
            this.pictureModel.TabStop = false;
            // 
            // roundedPanel1
            // 
            resources.ApplyResources(this.roundedPanel1, "roundedPanel1");
            this.roundedPanel1.Controls.Add(this.buttonSuccess);
            this.roundedPanel1.Controls.Add(this.buttonFailure);
            this.roundedPanel1.Controls.Add(this.tableLayoutPanel);
            this.roundedPanel1.Controls.Add(this.labelInfo);
            this.roundedPanel1.Controls.Add(this.ursUpdaterControl);
            this.roundedPanel1.Name = "roundedPanel1";
            this.roundedPanel1.RoundedCornerBackColor = System.Drawing.Color.White;
            this.roundedPanel1.RoundedCornerRadius = 10;
            // 
            // buttonSuccess
            // 
            resources.ApplyResources(this.buttonSuccess, "buttonSuccess");
            this.buttonSuccess.Name = "buttonSuccess";
            this.buttonSuccess.Click += new System.EventHandler(this.buttonSuccess_Click);
            // 
            // buttonFailure
            // 
            resources.ApplyResources(this.buttonFailure, "buttonFailure");
            this.buttonFailure.Name = "buttonFailure";
            this.buttonFailure.Click += new System.EventHandler(this.buttonFailure_Click);
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.textBoxComment, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.labelComment, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.pictureResult, 0, 2);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // textBoxComment
            // 
            resources.ApplyResources(this.textBoxComment, "textBoxComment");
            this.textBoxComment.Name = "textBoxComment";
            // 
            // labelComment
            // 
            resources.ApplyResources(this.labelComment, "labelComment");
            this.labelComment.Font = TouchUI.Default.MessageText;
            this.labelComment.Name = "labelComment";
            // 
            // pictureResult
            // 
            this.pictureResult.Image = global::Exodus.UMETouch.Properties.Resources.green_tick;
            resources.ApplyResources(this.pictureResult, "pictureResult");
            this.pictureResult.Name = "pictureResult";
            this.tableLayoutPanel.SetRowSpan(this.pictureResult, 2);
            this.pictureResult.TabStop = false;
            // 
            // labelInfo
            // 
            this.labelInfo.Font = TouchUI.Default.MessageText;
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.Name = "labelInfo";
            // 
            // ursUpdaterControl
            // 
            resources.ApplyResources(this.ursUpdaterControl, "ursUpdaterControl");
            this.ursUpdaterControl.BackColor = System.Drawing.Color.Transparent;
            this.ursUpdaterControl.Name = "ursUpdaterControl";
            // 
            // PageFlash
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedPanel1);
            this.Controls.Add(this.roundedPanelPicture);
            this.Name = "PageFlash";
            resources.ApplyResources(this, "$this");
            this.roundedPanelPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureModel)).EndInit();
            this.roundedPanel1.ResumeLayout(false);
            this.roundedPanel1.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureResult)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
