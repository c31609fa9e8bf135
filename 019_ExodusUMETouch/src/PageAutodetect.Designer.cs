namespace Exodus.UMETouch
{
    partial class PageAutodetect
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
            this.roundedDialog1 = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.panelSpace = new Zalvetor.Exodus.UI.Controls.SmoothPanel();
            this.labelSourceSpace = new System.Windows.Forms.Label();
            this.roundedDialog1.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog1
            // 
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog1.Controls.Add(this.panelSpace);
            this.roundedDialog1.Controls.Add(this.labelSourceSpace);
            this.roundedDialog1.Location = new System.Drawing.Point(22, 22);
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.RoundedCornerRadius = 10;
            this.roundedDialog1.Size = new System.Drawing.Size(370, 180);
            this.roundedDialog1.TabIndex = 3;
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialog1.TitleHeight = 25;
            // 
            // panelSpace
            // 
            this.panelSpace.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSpace.BackColor = System.Drawing.Color.White;
            this.panelSpace.Location = new System.Drawing.Point(18, 28);
            this.panelSpace.Name = "panelSpace";
            this.panelSpace.Size = new System.Drawing.Size(340, 150);
            this.panelSpace.TabIndex = 2;
            // 
            // labelSourceSpace
            // 
            this.labelSourceSpace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSourceSpace.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelSourceSpace.Location = new System.Drawing.Point(0, 0);
            this.labelSourceSpace.Name = "labelSourceSpace";
            this.labelSourceSpace.Size = new System.Drawing.Size(370, 25);
            this.labelSourceSpace.TabIndex = 0;
            this.labelSourceSpace.Text = "Autodetect";
            this.labelSourceSpace.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PageAutodetect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog1);
            this.Name = "PageAutodetect";
            this.Size = new System.Drawing.Size(950, 430);
            this.roundedDialog1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog1;
        private Zalvetor.Exodus.UI.Controls.SmoothPanel panelSpace;
        private System.Windows.Forms.Label labelSourceSpace;
    }
}
