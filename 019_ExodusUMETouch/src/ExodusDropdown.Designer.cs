namespace Exodus.UMETouch
{
    partial class ExodusDropdown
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelValue = new System.Windows.Forms.Label();
            this.lblArrowDown = new System.Windows.Forms.Label();
            this.roundedPanelMain = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.tableMain.SuspendLayout();
            this.roundedPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableMain
            // 
            this.tableMain.AutoSize = true;
            this.tableMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableMain.ColumnCount = 2;
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableMain.Controls.Add(this.labelValue, 0, 0);
            this.tableMain.Controls.Add(this.lblArrowDown, 1, 0);
            this.tableMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableMain.Location = new System.Drawing.Point(0, 0);
            this.tableMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableMain.Name = "tableMain";
            this.tableMain.RowCount = 1;
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableMain.Size = new System.Drawing.Size(219, 43);
            this.tableMain.TabIndex = 0;
            // 
            // labelValue
            // 
            this.labelValue.AutoEllipsis = true;
            this.labelValue.AutoSize = true;
            this.labelValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelValue.Font = TouchUI.Default.MessageText;
            this.labelValue.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelValue.Location = new System.Drawing.Point(3, 0);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(183, 43);
            this.labelValue.TabIndex = 1;
            this.labelValue.Text = "[Selected Value]";
            this.labelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArrowDown
            // 
            this.lblArrowDown.AutoSize = true;
            this.lblArrowDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArrowDown.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblArrowDown.Image = global::Exodus.UMETouch.Properties.Resources.pencil_16;
            this.lblArrowDown.Location = new System.Drawing.Point(189, 0);
            this.lblArrowDown.Margin = new System.Windows.Forms.Padding(0);
            this.lblArrowDown.Name = "lblArrowDown";
            this.lblArrowDown.Size = new System.Drawing.Size(30, 43);
            this.lblArrowDown.TabIndex = 2;
            this.lblArrowDown.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // roundedPanelMain
            // 
            this.roundedPanelMain.AutoSize = true;
            this.roundedPanelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.roundedPanelMain.Controls.Add(this.tableMain);
            this.roundedPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.roundedPanelMain.Location = new System.Drawing.Point(0, 0);
            this.roundedPanelMain.Name = "roundedPanelMain";
            this.roundedPanelMain.RoundedCornerBackColor = System.Drawing.Color.Silver;
            this.roundedPanelMain.RoundedCornerRadius = 10;
            this.roundedPanelMain.Size = new System.Drawing.Size(219, 43);
            this.roundedPanelMain.TabIndex = 1;
            // 
            // ExodusDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.roundedPanelMain);
            this.Name = "ExodusDropdown";
            this.Size = new System.Drawing.Size(219, 43);
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            this.roundedPanelMain.ResumeLayout(false);
            this.roundedPanelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.Label labelValue;
        private System.Windows.Forms.Label lblArrowDown;
        private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanelMain;
    }
}
