namespace Exodus.UMETouch.GenesisUI
{
    partial class TransferProgressDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            _owner = null;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelProgressCaption = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.progressBar = new Zalvetor.Exodus.UI.Controls.SmoothProgressBar();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelTitle = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.labelFileNumber = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.labelFileNumberCaption = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.labelFileName = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelProgressCaption
            // 
            this.labelProgressCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelProgressCaption.AutoSize = true;
            this.labelProgressCaption.Font = TouchUI.Default.MessageText;
            this.labelProgressCaption.Location = new System.Drawing.Point(0, 101);
            this.labelProgressCaption.Name = "labelProgressCaption";
            this.labelProgressCaption.Size = new System.Drawing.Size(163, 19);
            this.labelProgressCaption.TabIndex = 8;
            this.labelProgressCaption.Text = "[Localized: Progress]:";
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Location = new System.Drawing.Point(0, 122);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(350, 18);
            this.progressBar.TabIndex = 9;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.labelFileNumber, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.labelFileNumberCaption, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.labelFileName, 0, 2);
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(350, 100);
            this.tableLayoutPanel.TabIndex = 10;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.tableLayoutPanel.SetColumnSpan(this.labelTitle, 2);
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTitle.Font = TouchUI.Default.Titles;
            this.labelTitle.Location = new System.Drawing.Point(3, 0);
            this.labelTitle.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(344, 23);
            this.labelTitle.TabIndex = 8;
            this.labelTitle.Text = "[Title will be here]";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelFileNumber
            // 
            this.labelFileNumber.AutoSize = true;
            this.labelFileNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelFileNumber.Font = TouchUI.Default.MessageText;
            this.labelFileNumber.Location = new System.Drawing.Point(135, 33);
            this.labelFileNumber.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.labelFileNumber.Name = "labelFileNumber";
            this.labelFileNumber.Size = new System.Drawing.Size(212, 19);
            this.labelFileNumber.TabIndex = 6;
            this.labelFileNumber.Text = "file number will be here";
            // 
            // labelFileNumberCaption
            // 
            this.labelFileNumberCaption.AutoSize = true;
            this.labelFileNumberCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelFileNumberCaption.Font = TouchUI.Default.MessageText;
            this.labelFileNumberCaption.Location = new System.Drawing.Point(3, 33);
            this.labelFileNumberCaption.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.labelFileNumberCaption.Name = "labelFileNumberCaption";
            this.labelFileNumberCaption.Size = new System.Drawing.Size(126, 19);
            this.labelFileNumberCaption.TabIndex = 5;
            this.labelFileNumberCaption.Text = "[Localized: File]:";
            // 
            // labelFileName
            // 
            this.tableLayoutPanel.SetColumnSpan(this.labelFileName, 2);
            this.labelFileName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelFileName.Font = TouchUI.Default.MessageText;
            this.labelFileName.Location = new System.Drawing.Point(3, 62);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(344, 38);
            this.labelFileName.TabIndex = 7;
            this.labelFileName.Text = "file name will be here";
            // 
            // TransferProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelProgressCaption);
            this.Name = "TransferProgressDialog";
            this.Size = new System.Drawing.Size(350, 140);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelProgressCaption;
        private Zalvetor.Exodus.UI.Controls.SmoothProgressBar progressBar;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelFileNumber;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelFileNumberCaption;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelFileName;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelTitle;
    }
}
