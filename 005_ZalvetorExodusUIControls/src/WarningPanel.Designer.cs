using System.Drawing;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    partial class WarningPanel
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
            this.roundedPanelWarning = new RoundedPanel();
            this.labelWarning = new System.Windows.Forms.Label();
            this.roundedPanelWarning.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedPanelWarning
            // 
            this.roundedPanelWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.roundedPanelWarning.Controls.Add(this.labelWarning);
            this.roundedPanelWarning.Location = new System.Drawing.Point(0, 0);
            this.roundedPanelWarning.Name = "roundedPanelWarning";
            this.roundedPanelWarning.Padding = new System.Windows.Forms.Padding(5);
            this.roundedPanelWarning.RoundedCornerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.roundedPanelWarning.RoundedCornerRadius = 10;
            this.roundedPanelWarning.Size = new System.Drawing.Size(720, 65);
            this.roundedPanelWarning.TabIndex = 12;
            // 
            // labelWarning
            // 
            this.labelWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelWarning.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWarning.ForeColor = System.Drawing.Color.Black;
            this.labelWarning.Location = new System.Drawing.Point(5, 5);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Padding = new System.Windows.Forms.Padding(5);
            this.labelWarning.Size = new System.Drawing.Size(710, 55);
            this.labelWarning.TabIndex = 0;
            this.labelWarning.UseMnemonic = false;
            // 
            // WarningPanel
            // 
            this.Controls.Add(this.roundedPanelWarning);
            this.Size = new System.Drawing.Size(720, 65);
            this.roundedPanelWarning.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private RoundedPanel roundedPanelWarning;
        private Label labelWarning;

        #endregion
    }
}
