namespace Exodus.UMETouch
{
	partial class PageSelectTimedContentType
	{
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSelectTimedContentType));
			this.panelMainLayout = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel(this.components);
			this.roundedDialogSource = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
			this.pictureSource = new System.Windows.Forms.PictureBox();
			this.labelSourceInfo = new Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel();
			this.labelSource = new System.Windows.Forms.Label();
			this.panelTransferData = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel(this.components);
			this.boardContentTypes = new Zalvetor.Exodus.UI.Controls.ContentButtonsBoard();
			this.panelTotalAndRequired = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
			this.buttonTotalAndRequired = new Zalvetor.Exodus.UI.Controls.ContentButton();
			this.tableLayoutMain = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel(this.components);
			this.roundedDialogTarget = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
			this.labelTarget = new System.Windows.Forms.Label();
			this.pictureTarget = new System.Windows.Forms.PictureBox();
			this.labelTargetInfo = new Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel();
			this.panelMainLayout.SuspendLayout();
			this.roundedDialogSource.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureSource)).BeginInit();
			this.panelTransferData.SuspendLayout();
			this.panelTotalAndRequired.SuspendLayout();
			this.buttonTotalAndRequired.SuspendLayout();
			this.roundedDialogTarget.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureTarget)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMainLayout
			// 
			resources.ApplyResources(this.panelMainLayout, "panelMainLayout");
			this.panelMainLayout.Controls.Add(this.roundedDialogSource, 0, 0);
			this.panelMainLayout.Controls.Add(this.panelTransferData, 2, 0);
			this.panelMainLayout.Controls.Add(this.roundedDialogTarget, 4, 0);
			this.panelMainLayout.Name = "panelMainLayout";
			// 
			// roundedDialogSource
			// 
			this.roundedDialogSource.ContentBackColor = System.Drawing.Color.White;
			this.roundedDialogSource.Controls.Add(this.pictureSource);
			this.roundedDialogSource.Controls.Add(this.labelSourceInfo);
			this.roundedDialogSource.Controls.Add(this.labelSource);
			resources.ApplyResources(this.roundedDialogSource, "roundedDialogSource");
			this.roundedDialogSource.Name = "roundedDialogSource";
			this.roundedDialogSource.RoundedCornerRadius = 10;
			this.roundedDialogSource.TitleBackColor = System.Drawing.Color.WhiteSmoke;
			this.roundedDialogSource.TitleHeight = 25;
			// 
			// pictureSource
			// 
			resources.ApplyResources(this.pictureSource, "pictureSource");
			this.pictureSource.BackColor = System.Drawing.Color.Transparent;
			this.pictureSource.Name = "pictureSource";
			this.pictureSource.TabStop = false;
			// 
			// labelSourceInfo
			// 
			resources.ApplyResources(this.labelSourceInfo, "labelSourceInfo");
			this.labelSourceInfo.BackColor = System.Drawing.Color.Transparent;
			this.labelSourceInfo.Font = TouchUI.Default.MessageText;
			this.labelSourceInfo.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.labelSourceInfo.Name = "labelSourceInfo";
			// 
			// labelSource
			// 
			resources.ApplyResources(this.labelSource, "labelSource");
			this.labelSource.Font = TouchUI.Default.MessageText;
			this.labelSource.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.labelSource.Name = "labelSource";
			// 
			// panelTransferData
			// 
			resources.ApplyResources(this.panelTransferData, "panelTransferData");
			this.panelTransferData.Controls.Add(this.boardContentTypes, 0, 0);
			this.panelTransferData.Controls.Add(this.panelTotalAndRequired, 0, 1);
			this.panelTransferData.Name = "panelTransferData";
			// 
			// boardContentTypes
			// 
			resources.ApplyResources(this.boardContentTypes, "boardContentTypes");
			this.boardContentTypes.BackColor = System.Drawing.Color.Transparent;
			this.boardContentTypes.Name = "boardContentTypes";
			// 
			// panelTotalAndRequired
			// 
			resources.ApplyResources(this.panelTotalAndRequired, "panelTotalAndRequired");
			this.panelTotalAndRequired.Controls.Add(this.buttonTotalAndRequired);
			this.panelTotalAndRequired.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panelTotalAndRequired.Name = "panelTotalAndRequired";
			this.panelTotalAndRequired.RoundedCornerBackColor = System.Drawing.Color.White;
			this.panelTotalAndRequired.RoundedCornerRadius = 10;
			// 
			// buttonTotalAndRequired
			// 
			resources.ApplyResources(this.buttonTotalAndRequired, "buttonTotalAndRequired");
			this.buttonTotalAndRequired.BackColor = System.Drawing.Color.Transparent;
			this.buttonTotalAndRequired.ContentItemsBackColor = System.Drawing.Color.Transparent;
			this.buttonTotalAndRequired.ContentItemsFont = TouchUI.Default.MessageText;
			this.buttonTotalAndRequired.ContentItemsForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.buttonTotalAndRequired.ContentItemsText = "Required disk space:";
			this.buttonTotalAndRequired.ContentTypeBackColor = System.Drawing.Color.Transparent;
			this.buttonTotalAndRequired.ContentTypeFont = TouchUI.Default.MessageText;
			this.buttonTotalAndRequired.ContentTypeForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.buttonTotalAndRequired.ContentTypeText = "Total free disk space:";
			this.buttonTotalAndRequired.Controls.Add(this.tableLayoutMain);
			this.buttonTotalAndRequired.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.buttonTotalAndRequired.ItemsSizeBackColor = System.Drawing.Color.Transparent;
			this.buttonTotalAndRequired.ItemsSizeFont = TouchUI.Default.MessageText;
			this.buttonTotalAndRequired.ItemsSizeForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.buttonTotalAndRequired.ItemsSizeText = "Total estimated time:";
			this.buttonTotalAndRequired.Name = "buttonTotalAndRequired";
			this.buttonTotalAndRequired.UseWaiting = false;
			// 
			// tableLayoutMain
			// 
			resources.ApplyResources(this.tableLayoutMain, "tableLayoutMain");
			this.tableLayoutMain.Name = "tableLayoutMain";
			// 
			// roundedDialogTarget
			// 
			this.roundedDialogTarget.ContentBackColor = System.Drawing.Color.White;
			this.roundedDialogTarget.Controls.Add(this.labelTarget);
			this.roundedDialogTarget.Controls.Add(this.pictureTarget);
			this.roundedDialogTarget.Controls.Add(this.labelTargetInfo);
			resources.ApplyResources(this.roundedDialogTarget, "roundedDialogTarget");
			this.roundedDialogTarget.Name = "roundedDialogTarget";
			this.roundedDialogTarget.RoundedCornerRadius = 10;
			this.roundedDialogTarget.TitleBackColor = System.Drawing.Color.WhiteSmoke;
			this.roundedDialogTarget.TitleHeight = 25;
			// 
			// labelTarget
			// 
			resources.ApplyResources(this.labelTarget, "labelTarget");
			this.labelTarget.Font = TouchUI.Default.MessageText;
			this.labelTarget.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.labelTarget.Name = "labelTarget";
			// 
			// pictureTarget
			// 
			resources.ApplyResources(this.pictureTarget, "pictureTarget");
			this.pictureTarget.BackColor = System.Drawing.Color.Transparent;
			this.pictureTarget.Name = "pictureTarget";
			this.pictureTarget.TabStop = false;
			// 
			// labelTargetInfo
			// 
			resources.ApplyResources(this.labelTargetInfo, "labelTargetInfo");
			this.labelTargetInfo.BackColor = System.Drawing.Color.Transparent;
			this.labelTargetInfo.Font = TouchUI.Default.MessageText;
			this.labelTargetInfo.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.labelTargetInfo.Name = "labelTargetInfo";
			// 
			// PageSelectTimedContentType
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.DarkBlue;
			this.Controls.Add(this.panelMainLayout);
			this.Name = "PageSelectTimedContentType";
			resources.ApplyResources(this, "$this");
			this.panelMainLayout.ResumeLayout(false);
			this.roundedDialogSource.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureSource)).EndInit();
			this.panelTransferData.ResumeLayout(false);
			this.panelTransferData.PerformLayout();
			this.panelTotalAndRequired.ResumeLayout(false);
			this.panelTotalAndRequired.PerformLayout();
			this.buttonTotalAndRequired.ResumeLayout(false);
			this.buttonTotalAndRequired.PerformLayout();
			this.roundedDialogTarget.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureTarget)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel panelMainLayout;
		private Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel labelTargetInfo;
		private Zalvetor.Exodus.UI.Controls.ContentButtonsBoard boardContentTypes;
		private System.Windows.Forms.PictureBox pictureTarget;
		private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialogSource;
		private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialogTarget;
		private System.Windows.Forms.Label labelSource;
		private System.Windows.Forms.Label labelTarget;
		private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel panelTransferData;
		private System.Windows.Forms.PictureBox pictureSource;
		private Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel labelSourceInfo;
		private Zalvetor.Exodus.UI.Controls.RoundedPanel panelTotalAndRequired;
		private Zalvetor.Exodus.UI.Controls.ContentButton buttonTotalAndRequired;
		private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel tableLayoutMain;
	}
}
