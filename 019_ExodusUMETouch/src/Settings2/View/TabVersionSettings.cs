using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.UMETouch.Controls;
using Exodus.UMETouch.Settings2.Model;
using System;
using System.Windows.Forms;

namespace Exodus.UMETouch.Settings2.View
{
    public partial class TabVersionSettings : UserControl
    {
        public TabVersionSettings()
        {
            this.SuspendDrawing();
            InitializeComponent();
        }

        public void InitializeTabControls(TabVersionSettingsModel tabModel, SoftwareUpdateSettings swUpdateModel)
        {
            this.SuspendLayout();

            lblVersion.Text = tabModel.SoftwareVersion.ToString();

            lblImageVersion.Visible = !HardwareDescriptor.IsPc;
            lblImageVersion.Text = string.Format(Strings.Tab_VersionSettings_ImageVersionLabelFormat, tabModel.ImageVersion);

            lblCopyright.Text = string.Format("@ {0} Zalvetor delivering mobile expertise.", DateTime.Today.Year);

            panelRegionAndOperator.Visible = false;

            lblSerialNumber.Text = string.Format(Strings.Tab_VersionSettings_SerialLabelFormat, tabModel.SerialNumber);

            lblId.Visible = tabModel.ShowIdLabel;
            if (lblId.Visible)
            {
                lblId.Text = string.Format(Strings.Tab_VersionSettings_IdLabelFormat, tabModel.ID);
            }

            lblCopySerial.Visible = tabModel.ShowCopySerialButton;
            if (lblCopySerial.Visible)
            {
                lblCopySerial.Click += (sender, e) => { Clipboard.SetText(tabModel.SerialNumber); };
            }

            swUpdateControl1.Init(swUpdateModel);

            this.ResumeLayout();
            this.ResumeDrawing();
        }
    }
}
