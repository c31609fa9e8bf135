/*
 * What a UFED touch unit without a valid licence shows in the no-licence dialog: the request to
 * connect the right licence or retrieve one, and a button that fetches the licence from a USB
 * drive through the action the dialog hands in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Controls.License
{
    public class NoLicenseUfedTouch : UserControl
    {
        public NoLicenseUfedTouch(Action getFromUsb)
        {
            SuspendLayout();
            var labelMessage = new Label
            {
                Dock = DockStyle.Fill,
                Font = new Font("Arial", 12F),
                TextAlign = ContentAlignment.MiddleCenter,
                Text = Strings.LicenseControl_ConnectCorrectOrRetreive
            };
            var buttonGetFromUsb = new ExodusButton
            {
                Dock = DockStyle.Bottom,
                Text = Strings.NoLicenseUfedTouch_GetFromUsb
            };
            buttonGetFromUsb.Click += (sender, args) => getFromUsb();

            Controls.Add(labelMessage);
            Controls.Add(buttonGetFromUsb);
            Size = new Size(700, 200);
            ResumeLayout(false);
        }
    }
}
