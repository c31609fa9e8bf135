namespace Exodus.UMETouch.Controls.License.SWDeactivation
{
    partial class DeactivationReportForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeactivationReportForm));
            this.roundedDialog1 = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.label3 = new System.Windows.Forms.Label();
            this.doubleBufferedTableLayoutPanel1 = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.exodusButton1 = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.linkLabel_Folder = new System.Windows.Forms.LinkLabel();
            this.linkLabel_CopyPath = new System.Windows.Forms.LinkLabel();
            this.label_path = new System.Windows.Forms.Label();
            this.roundedDialog1.SuspendLayout();
            this.doubleBufferedTableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog1
            // 
            this.roundedDialog1.AutoSize = true;
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog1.Controls.Add(this.doubleBufferedTableLayoutPanel1);
            this.roundedDialog1.Controls.Add(this.label3);
            this.roundedDialog1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.roundedDialog1.Location = new System.Drawing.Point(0, 0);
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.Size = new System.Drawing.Size(634, 199);
            this.roundedDialog1.TabIndex = 0;
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.LightGray;
            this.roundedDialog1.TitleHeight = 30;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = global::Exodus.UMETouch.TouchUI.Default.Titles;
            this.label3.Location = new System.Drawing.Point(11, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(304, 27);
            this.label3.TabIndex = 8;
            this.label3.Text = "Software License Deactivation";
            // 
            // doubleBufferedTableLayoutPanel1
            // 
            this.doubleBufferedTableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.doubleBufferedTableLayoutPanel1.AutoSize = true;
            this.doubleBufferedTableLayoutPanel1.ColumnCount = 3;
            this.doubleBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.doubleBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.doubleBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.doubleBufferedTableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.doubleBufferedTableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.doubleBufferedTableLayoutPanel1.Controls.Add(this.exodusButton1, 2, 6);
            this.doubleBufferedTableLayoutPanel1.Controls.Add(this.linkLabel_Folder, 0, 8);
            this.doubleBufferedTableLayoutPanel1.Controls.Add(this.linkLabel_CopyPath, 0, 6);
            this.doubleBufferedTableLayoutPanel1.Controls.Add(this.label_path, 0, 4);
            this.doubleBufferedTableLayoutPanel1.Location = new System.Drawing.Point(6, 38);
            this.doubleBufferedTableLayoutPanel1.Name = "doubleBufferedTableLayoutPanel1";
            this.doubleBufferedTableLayoutPanel1.RowCount = 9;
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.doubleBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.doubleBufferedTableLayoutPanel1.Size = new System.Drawing.Size(623, 155);
            this.doubleBufferedTableLayoutPanel1.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.doubleBufferedTableLayoutPanel1.SetColumnSpan(this.label1, 3);
            this.label1.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(515, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "Your license was deactivated. In order to finish the deactivation process";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.doubleBufferedTableLayoutPanel1.SetColumnSpan(this.label2, 3);
            this.label2.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.label2.Location = new System.Drawing.Point(3, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(494, 19);
            this.label2.TabIndex = 3;
            this.label2.Text = "upload the deactivation file to the deactivation wizard in MyZalvetor";
            // 
            // exodusButton1
            // 
            this.exodusButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.exodusButton1.AutoSize = true;
            this.exodusButton1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.exodusButton1.Location = new System.Drawing.Point(533, 102);
            this.exodusButton1.Name = "exodusButton1";
            this.doubleBufferedTableLayoutPanel1.SetRowSpan(this.exodusButton1, 3);
            this.exodusButton1.Size = new System.Drawing.Size(87, 53);
            this.exodusButton1.TabIndex = 4;
            this.exodusButton1.Text = "Close";
            this.exodusButton1.Click += new System.EventHandler(this.exodusButton1_Click);
            // 
            // linkLabel_Folder
            // 
            this.linkLabel_Folder.AutoSize = true;
            this.linkLabel_Folder.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.linkLabel_Folder.Location = new System.Drawing.Point(3, 126);
            this.linkLabel_Folder.Name = "linkLabel_Folder";
            this.linkLabel_Folder.Size = new System.Drawing.Size(177, 19);
            this.linkLabel_Folder.TabIndex = 6;
            this.linkLabel_Folder.TabStop = true;
            this.linkLabel_Folder.Text = "Open Containing Folder";
            this.linkLabel_Folder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_Folder_LinkClicked);
            // 
            // linkLabel_CopyPath
            // 
            this.linkLabel_CopyPath.AutoSize = true;
            this.linkLabel_CopyPath.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.linkLabel_CopyPath.Location = new System.Drawing.Point(3, 102);
            this.linkLabel_CopyPath.Name = "linkLabel_CopyPath";
            this.linkLabel_CopyPath.Size = new System.Drawing.Size(81, 19);
            this.linkLabel_CopyPath.TabIndex = 7;
            this.linkLabel_CopyPath.TabStop = true;
            this.linkLabel_CopyPath.Text = "Copy Path";
            this.linkLabel_CopyPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_CopyPath_LinkClicked);
            // 
            // label_path
            // 
            this.label_path.AutoSize = true;
            this.doubleBufferedTableLayoutPanel1.SetColumnSpan(this.label_path, 3);
            this.label_path.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.label_path.Location = new System.Drawing.Point(3, 63);
            this.label_path.Name = "label_path";
            this.label_path.Size = new System.Drawing.Size(147, 19);
            this.label_path.TabIndex = 5;
            this.label_path.Text = "XXX - path example";
            // 
            // DeactivationReportForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(634, 199);
            this.Controls.Add(this.roundedDialog1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeactivationReportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.roundedDialog1.ResumeLayout(false);
            this.roundedDialog1.PerformLayout();
            this.doubleBufferedTableLayoutPanel1.ResumeLayout(false);
            this.doubleBufferedTableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog1;
        private Zalvetor.Exodus.UI.Controls.ExodusButton exodusButton1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_path;
        private System.Windows.Forms.LinkLabel linkLabel_CopyPath;
        private System.Windows.Forms.LinkLabel linkLabel_Folder;
        private System.Windows.Forms.Label label3;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel doubleBufferedTableLayoutPanel1;
    }
}
