namespace Exodus.UMETouch.Pages.Connection
{
	partial class PageConnection
	{
		private Zalvetor.Exodus.UI.Controls.SmoothPanel panelUserPrompt;
		private Zalvetor.Exodus.UI.Controls.RoundedPanel panelContent;
		private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanelPicture;
		private System.Windows.Forms.PictureBox pictureModel;
		private Zalvetor.Exodus.UI.Controls.WarningPanel warningPanel;
		private System.Windows.Forms.Label labelInstructions;
		private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanelHelp;
		private Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel labelModelName;
		private System.Windows.Forms.Label labelModelSide;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Initializes the components.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelUserPrompt = new global::Zalvetor.Exodus.UI.Controls.SmoothPanel();
			this.doubleBufferedTableLayoutPanel1 = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
			this.roundedPanelPicture = new global::Zalvetor.Exodus.UI.Controls.RoundedPanel();
			this.modelTableLayoutPanel = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
			this.labelModelSide = new System.Windows.Forms.Label();
			this.pictureModel = new System.Windows.Forms.PictureBox();
			this.labelModelName = new global::Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel();
			this.panelContent = new global::Zalvetor.Exodus.UI.Controls.RoundedPanel();
			this.contentTableLayoutPanel = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
			this.labelInstructions = new System.Windows.Forms.Label();
			this.warningPanel = new global::Zalvetor.Exodus.UI.Controls.WarningPanel();
			this.roundedPanelHelp = new global::Zalvetor.Exodus.UI.Controls.RoundedPanel();
			this.panelUserPrompt.SuspendLayout();
			this.doubleBufferedTableLayoutPanel1.SuspendLayout();
			this.roundedPanelPicture.SuspendLayout();
			this.modelTableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureModel)).BeginInit();
			this.panelContent.SuspendLayout();
			this.contentTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelUserPrompt
			// 
			this.panelUserPrompt.BackColor = System.Drawing.Color.Transparent;
			this.panelUserPrompt.Controls.Add(this.doubleBufferedTableLayoutPanel1);
			this.panelUserPrompt.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelUserPrompt.Location = new System.Drawing.Point(0, 0);
			this.panelUserPrompt.Name = "panelUserPrompt";
			this.panelUserPrompt.Size = new System.Drawing.Size(950, 430);
			this.panelUserPrompt.TabIndex = 0;
			// 
			// doubleBufferedTableLayoutPanel1
			// 
			this.doubleBufferedTableLayoutPanel1.ColumnCount = 3;
			this.doubleBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.doubleBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this.doubleBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.doubleBufferedTableLayoutPanel1.Controls.Add(this.roundedPanelPicture, 0, 0);
			this.doubleBufferedTableLayoutPanel1.Controls.Add(this.panelContent, 2, 0);
			this.doubleBufferedTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.doubleBufferedTableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.doubleBufferedTableLayoutPanel1.Name = "doubleBufferedTableLayoutPanel1";
			this.doubleBufferedTableLayoutPanel1.RowCount = 1;
			this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.doubleBufferedTableLayoutPanel1.Size = new System.Drawing.Size(950, 430);
			this.doubleBufferedTableLayoutPanel1.TabIndex = 2;
			// 
			// roundedPanelPicture
			// 
			this.roundedPanelPicture.Controls.Add(this.modelTableLayoutPanel);
			this.roundedPanelPicture.Dock = System.Windows.Forms.DockStyle.Fill;
			this.roundedPanelPicture.Location = new System.Drawing.Point(0, 0);
			this.roundedPanelPicture.Margin = new System.Windows.Forms.Padding(0);
			this.roundedPanelPicture.Name = "roundedPanelPicture";
			this.roundedPanelPicture.Padding = new System.Windows.Forms.Padding(10);
			this.roundedPanelPicture.RoundedCornerBackColor = System.Drawing.Color.White;
			this.roundedPanelPicture.RoundedCornerRadius = 10;
			this.roundedPanelPicture.Size = new System.Drawing.Size(305, 430);
			this.roundedPanelPicture.TabIndex = 0;
			// 
			// modelTableLayoutPanel
			// 
			this.modelTableLayoutPanel.ColumnCount = 1;
			this.modelTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.modelTableLayoutPanel.Controls.Add(this.labelModelSide, 0, 0);
			this.modelTableLayoutPanel.Controls.Add(this.pictureModel, 0, 1);
			this.modelTableLayoutPanel.Controls.Add(this.labelModelName, 0, 2);
			this.modelTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.modelTableLayoutPanel.Location = new System.Drawing.Point(10, 10);
			this.modelTableLayoutPanel.Name = "modelTableLayoutPanel";
			this.modelTableLayoutPanel.RowCount = 3;
			this.modelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.modelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.modelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.modelTableLayoutPanel.Size = new System.Drawing.Size(285, 410);
			this.modelTableLayoutPanel.TabIndex = 0;
			// 
			// labelModelSide
			// 
			this.labelModelSide.AutoSize = true;
			this.labelModelSide.BackColor = System.Drawing.Color.Transparent;
			this.labelModelSide.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelModelSide.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
			this.labelModelSide.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.labelModelSide.Location = new System.Drawing.Point(0, 0);
			this.labelModelSide.Margin = new System.Windows.Forms.Padding(0);
			this.labelModelSide.Name = "labelModelSide";
			this.labelModelSide.Padding = new System.Windows.Forms.Padding(3);
			this.labelModelSide.Size = new System.Drawing.Size(285, 30);
			this.labelModelSide.TabIndex = 1;
			this.labelModelSide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelModelSide.UseMnemonic = false;
			// 
			// pictureModel
			// 
			this.pictureModel.BackColor = System.Drawing.Color.Transparent;
			this.pictureModel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureModel.Location = new System.Drawing.Point(10, 40);
			this.pictureModel.Margin = new System.Windows.Forms.Padding(10);
			this.pictureModel.Name = "pictureModel";
			this.pictureModel.Size = new System.Drawing.Size(265, 331);
			this.pictureModel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureModel.TabIndex = 0;
			this.pictureModel.TabStop = false;
			// 
			// labelModelName
			// 
			this.labelModelName.AutoSize = true;
			this.labelModelName.BackColor = System.Drawing.Color.Transparent;
			this.labelModelName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelModelName.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
			this.labelModelName.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
			this.labelModelName.Location = new System.Drawing.Point(0, 381);
			this.labelModelName.Margin = new System.Windows.Forms.Padding(0);
			this.labelModelName.Name = "labelModelName";
			this.labelModelName.Padding = new System.Windows.Forms.Padding(3);
			this.labelModelName.Size = new System.Drawing.Size(285, 29);
			this.labelModelName.TabIndex = 0;
			this.labelModelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelModelName.UseMnemonic = false;
			// 
			// panelContent
			// 
			this.panelContent.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.panelContent.Controls.Add(this.contentTableLayoutPanel);
			this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContent.Location = new System.Drawing.Point(310, 0);
			this.panelContent.Margin = new System.Windows.Forms.Padding(0);
			this.panelContent.Name = "panelContent";
			this.panelContent.Padding = new System.Windows.Forms.Padding(10);
			this.panelContent.RoundedCornerBackColor = System.Drawing.Color.White;
			this.panelContent.RoundedCornerRadius = 10;
			this.panelContent.Size = new System.Drawing.Size(640, 430);
			this.panelContent.TabIndex = 1;
			// 
			// contentTableLayoutPanel
			// 
			this.contentTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.contentTableLayoutPanel.ColumnCount = 1;
			this.contentTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.contentTableLayoutPanel.Controls.Add(this.labelInstructions, 0, 0);
			this.contentTableLayoutPanel.Controls.Add(this.warningPanel, 0, 1);
			this.contentTableLayoutPanel.Controls.Add(this.roundedPanelHelp, 0, 2);
			this.contentTableLayoutPanel.Location = new System.Drawing.Point(14, 14);
			this.contentTableLayoutPanel.Name = "contentTableLayoutPanel";
			this.contentTableLayoutPanel.RowCount = 3;
			this.contentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.contentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.contentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.contentTableLayoutPanel.Size = new System.Drawing.Size(613, 403);
			this.contentTableLayoutPanel.TabIndex = 6;
			// 
			// labelInstructions
			// 
			this.labelInstructions.AutoSize = true;
			this.labelInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelInstructions.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
			this.labelInstructions.Location = new System.Drawing.Point(3, 0);
			this.labelInstructions.Name = "labelInstructions";
			this.labelInstructions.Size = new System.Drawing.Size(607, 19);
			this.labelInstructions.TabIndex = 0;
			this.labelInstructions.UseMnemonic = false;
			// 
			// warningPanel
			// 
			this.warningPanel.AutoSize = true;
			this.warningPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.warningPanel.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
			this.warningPanel.Location = new System.Drawing.Point(3, 29);
			this.warningPanel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.warningPanel.Name = "warningPanel";
			this.warningPanel.Size = new System.Drawing.Size(607, 58);
			this.warningPanel.TabIndex = 1;
			this.warningPanel.Visible = false;
			// 
			// roundedPanelHelp
			// 
			this.roundedPanelHelp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.roundedPanelHelp.Location = new System.Drawing.Point(3, 100);
			this.roundedPanelHelp.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.roundedPanelHelp.Name = "roundedPanelHelp";
			this.roundedPanelHelp.Padding = new System.Windows.Forms.Padding(5);
			this.roundedPanelHelp.RoundedCornerBackColor = System.Drawing.Color.FromArgb(230, 230, 230);
			this.roundedPanelHelp.RoundedCornerRadius = 10;
			this.roundedPanelHelp.Size = new System.Drawing.Size(607, 300);
			this.roundedPanelHelp.TabIndex = 2;
			this.roundedPanelHelp.Visible = false;
			// 
			// PageConnection
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.panelUserPrompt);
			this.Name = "PageConnection";
			this.Size = new System.Drawing.Size(950, 430);
			this.panelUserPrompt.ResumeLayout(false);
			this.doubleBufferedTableLayoutPanel1.ResumeLayout(false);
			this.roundedPanelPicture.ResumeLayout(false);
			this.modelTableLayoutPanel.ResumeLayout(false);
			this.modelTableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureModel)).EndInit();
			this.panelContent.ResumeLayout(false);
			this.contentTableLayoutPanel.ResumeLayout(false);
			this.contentTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);

		}

		private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel contentTableLayoutPanel;
		private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel doubleBufferedTableLayoutPanel1;
		private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel modelTableLayoutPanel;
	}
}
