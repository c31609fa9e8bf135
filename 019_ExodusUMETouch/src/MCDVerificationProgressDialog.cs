/*
 * Builds a modal wait card whose description is filled in after layout from the localized download
 * text, with a marquee bar showing activity.
 */
using Zalvetor.Exodus.UI.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace Exodus.UMETouch
{
    internal class MCDVerificationProgressDialog : LightboxDialog
    {
        private RoundedPanel roundedPanel;
        private Label lblTitle;
        private Label lblDescription;
        private DoubleBufferedTableLayoutPanel tableLayoutPanel1;
        private ProgressBar progressBar1;

        public MCDVerificationProgressDialog()
        {
            this.SuspendDrawing();
            InitializeComponent();
            // Set after InitializeComponent so it overrides any text the resource file applied to
            // the label.
            lblDescription.Text = Strings.Wait_Downloading_Maintenance_Files;
            this.ResumeDrawing();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MCDVerificationProgressDialog));
            this.roundedPanel = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.tableLayoutPanel1 = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.roundedPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedPanel
            // 
            resources.ApplyResources(this.roundedPanel, "roundedPanel");
            this.roundedPanel.Controls.Add(this.tableLayoutPanel1);
            this.roundedPanel.Name = "roundedPanel";
            this.roundedPanel.RoundedCornerBackColor = System.Drawing.Color.White;
            this.roundedPanel.RoundedCornerRadius = 20;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblTitle, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblDescription, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.progressBar1, 2, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.tableLayoutPanel1.SetColumnSpan(this.lblTitle, 3);
            this.lblTitle.Font = TouchUI.Default.Titles;
            this.lblTitle.Name = "lblTitle";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Font = TouchUI.Default.MessageText;
            this.lblDescription.Name = "lblDescription";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // MCDVerificationProgressDialog
            // 
            this.Controls.Add(this.roundedPanel);
            this.Name = "MCDVerificationProgressDialog";
            resources.ApplyResources(this, "$this");
            this.roundedPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
