namespace Exodus.UMETouch.GenesisUI
{
    partial class HelpDialog
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Release managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.roundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.tableLayoutPanel = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.listBoxTopics = new System.Windows.Forms.ListBox();
            this.roundedPanelCenter = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.webBrowserHelp = new System.Windows.Forms.WebBrowser();
            this.labelIcon = new System.Windows.Forms.Label();
            this.buttonContinue = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.panelButtons = new Zalvetor.Exodus.UI.Controls.DoubleBufferedFlowLayoutPanel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.roundedDialog.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.roundedPanelCenter.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog
            // 
            this.roundedDialog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog.Controls.Add(this.tableLayoutPanel);
            this.roundedDialog.Controls.Add(this.labelIcon);
            this.roundedDialog.Controls.Add(this.panelButtons);
            this.roundedDialog.Controls.Add(this.labelTitle);
            this.roundedDialog.Location = new System.Drawing.Point(30, 34);
            this.roundedDialog.Name = "roundedDialog";
            this.roundedDialog.RoundedCornerRadius = 20;
            this.roundedDialog.Size = new System.Drawing.Size(910, 492);
            this.roundedDialog.TabIndex = 1;
            this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialog.TitleHeight = 40;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.40816F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 79.59184F));
            this.tableLayoutPanel.Controls.Add(this.listBoxTopics, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.roundedPanelCenter, 1, 0);
            this.tableLayoutPanel.Location = new System.Drawing.Point(39, 58);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(833, 351);
            this.tableLayoutPanel.TabIndex = 11;
            // 
            // listBoxTopics
            // 
            this.listBoxTopics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxTopics.Font = TouchUI.Default.Controls;
            this.listBoxTopics.FormattingEnabled = true;
            this.listBoxTopics.ItemHeight = 23;
            this.listBoxTopics.Location = new System.Drawing.Point(3, 3);
            this.listBoxTopics.Name = "listBoxTopics";
            this.listBoxTopics.Size = new System.Drawing.Size(163, 345);
            this.listBoxTopics.TabIndex = 10;
            this.listBoxTopics.SelectedIndexChanged += new System.EventHandler(this.listBoxTopics_SelectedIndexChanged);
            // 
            // roundedPanelCenter
            // 
            this.roundedPanelCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.roundedPanelCenter.Controls.Add(this.webBrowserHelp);
            this.roundedPanelCenter.Location = new System.Drawing.Point(172, 3);
            this.roundedPanelCenter.Name = "roundedPanelCenter";
            this.roundedPanelCenter.Padding = new System.Windows.Forms.Padding(10);
            this.roundedPanelCenter.RoundedCornerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.roundedPanelCenter.RoundedCornerRadius = 20;
            this.roundedPanelCenter.Size = new System.Drawing.Size(658, 345);
            this.roundedPanelCenter.TabIndex = 9;
            // 
            // webBrowserHelp
            // 
            this.webBrowserHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserHelp.Location = new System.Drawing.Point(10, 10);
            this.webBrowserHelp.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserHelp.Name = "webBrowserHelp";
            this.webBrowserHelp.Size = new System.Drawing.Size(638, 325);
            this.webBrowserHelp.TabIndex = 0;
            // 
            // labelIcon
            // 
            this.labelIcon.Image = global::Exodus.UMETouch.Properties.Resources.icon_info;
            this.labelIcon.Location = new System.Drawing.Point(16, 15);
            this.labelIcon.Name = "labelIcon";
            this.labelIcon.Size = new System.Drawing.Size(16, 16);
            this.labelIcon.TabIndex = 8;
            // 
            // buttonContinue
            // 
            this.buttonContinue.AutoSize = true;
            this.buttonContinue.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonContinue.Location = new System.Drawing.Point(712, 0);
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Size = new System.Drawing.Size(121, 53);
            this.buttonContinue.TabIndex = 0;
            this.buttonContinue.Text = "Continue";
            this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
            // 
            // panelButtons
            // 
            this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelButtons.BackColor = System.Drawing.Color.Transparent;
            this.panelButtons.Controls.Add(this.buttonContinue);
            this.panelButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.panelButtons.Location = new System.Drawing.Point(39, 415);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(836, 53);
            this.panelButtons.TabIndex = 7;
            this.panelButtons.WrapContents = false;
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitle.Font = TouchUI.Default.Titles;
            this.labelTitle.Location = new System.Drawing.Point(39, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(828, 39);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "abcdefghijklmnopqrstvwxyz";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HelpDialog
            // 
            this.Controls.Add(this.roundedDialog);
            this.Name = "HelpDialog";
            this.Size = new System.Drawing.Size(970, 555);
            this.roundedDialog.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.roundedPanelCenter.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog;
        private System.Windows.Forms.ListBox listBoxTopics;
        private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanelCenter;
        private System.Windows.Forms.Label labelIcon;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedFlowLayoutPanel panelButtons;
        private System.Windows.Forms.Label labelTitle;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonContinue;
        private System.Windows.Forms.WebBrowser webBrowserHelp;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel tableLayoutPanel;
    }
}
