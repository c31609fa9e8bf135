/*
 * Shows a wireless network manager control inside a rounded lightbox panel with a single close
 * button. The designer lays out the controls from resources at full size. The constructor then
 * passes them through LowResSupport so the same layout fits smaller screens.
 */
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Dialogs.Lightbox
{
    public class WirelessManagerDialog : LightboxDialog
    {
        public WirelessManagerDialog()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because it resizes the controls that call
            // creates.
            AdaptResolutions();
        }

        public void AdaptResolutions()
        {
            LowResSupport.AdaptSizes(roundedDialog1);
            LowResSupport.AdaptRoundedDialogsTitleHeight(roundedDialog1);
            LowResSupport.AdaptRoundedCorners(roundedDialog1);
            // The close button and the manager control are repositioned against the rounded panel
            // they are anchored in.
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { btnClose, wifiManagerCtrl1 }, roundedDialog1);
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private RoundedDialog roundedDialog1;
        private ExodusButton btnClose;
        private Panel panelButtons;
        private Exodus.UMETouch.Controls.WifiManagerCtrl wifiManagerCtrl1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WirelessManagerDialog));
            this.roundedDialog1 = new RoundedDialog();
            this.panelButtons = new Panel();
            this.btnClose = new ExodusButton();
            this.wifiManagerCtrl1 = new Exodus.UMETouch.Controls.WifiManagerCtrl();
            this.roundedDialog1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog1
            // 
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog1.Controls.Add(this.wifiManagerCtrl1);
            this.roundedDialog1.Controls.Add(this.panelButtons);
            resources.ApplyResources(this.roundedDialog1, "roundedDialog1");
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.LightGray;
            this.roundedDialog1.TitleHeight = 20;
            // 
            // wifiManagerCtrl1
            // 
            resources.ApplyResources(this.wifiManagerCtrl1, "wifiManagerCtrl1");
            this.wifiManagerCtrl1.Name = "wifiManagerCtrl1";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnClose);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // WirelessManagerDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog1);
            this.Name = "WirelessManagerDialog";
            this.roundedDialog1.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
    
}
