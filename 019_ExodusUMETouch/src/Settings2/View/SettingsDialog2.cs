using System.Drawing;
using System.Windows.Forms;

namespace Exodus.UMETouch.Settings2.View
{
    using Zalvetor.Exodus.UI.Controls;
    using System.ComponentModel;

    public class SettingsDialog2 : LightboxDialog
    {
        private IContainer components = null;
        private TabGeneralSettings generalSettings1;

        public SettingsDialog2()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.generalSettings1 = new TabGeneralSettings();
            base.SuspendLayout();
            this.generalSettings1.BackColor = Color.White;
            this.generalSettings1.Location = new Point(0x17, 0x11);
            this.generalSettings1.Name = "generalSettings1";
            this.generalSettings1.Size = new Size(0x2c0, 0x194);
            this.generalSettings1.TabIndex = 0;
            base.AutoScaleMode = AutoScaleMode.None;
            base.Controls.Add(this.generalSettings1);
            base.Name = "StsDialog2";
            base.Size = new Size(750, 0x1b0);
            base.ResumeLayout(false);
        }
    }
}
